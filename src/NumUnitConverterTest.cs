/*
 * Logs NumUnitConverter.GetUnitStg output for a list of long values, one per frame through a
 * coroutine. Each value is a prefix of long.MaxValue's digits one digit longer than the last, so
 * every length from 1 to 19 digits is covered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NumUnitConverterTest : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(TestNumUnitConverter());
    }

    IEnumerator TestNumUnitConverter()
    {
        var values = new long[]
        {
            9,
            92,
            922,
            9223,
            92233,
            922337,
            9223372,
            92233720,
            922337203,
            9223372036,
            92233720368L,
            922337203685L,
            9223372036854L,
            92233720368547,
            922337203685477,
            9223372036854775,
            92233720368547758L,
            922337203685477580L,
            long.MaxValue
        };

        foreach (var value in values)
        {
            var stg = NumUnitConverter.GetUnitStg(value);
            Debug.Log($"value: {value} -> {stg}");
            // Yielding null spreads the conversions over frames, one log line each.
            yield return null;
        }
    }
}
