/*
 * Lets a tester edit grid size, margins and a comma-separated matrix in input fields, then re-runs
 * the grid layout of the serialized slots. Each field's listener parses its text into a private
 * field and tints that field white on success or red on failure. Margin and matrix edits call
 * Apply, which passes the current matrix, slots, center and margins to a new AutoLayoutSlotTest.
 * Start reads every field once and runs parseMatrix before its first Apply, so matrix is set
 * before any layout uses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoLayoutSlotTestController : MonoBehaviour
{
    [SerializeField]
    Transform CenterPos = default; // 中心

    [SerializeField]
    InputField rowInput = default; // 列

    [SerializeField]
    InputField colInput = default; // 行

    [SerializeField]
    InputField marginRightInput = default; // 横間

    [SerializeField]
    InputField marginBottomInput = default; // 縦間

    [SerializeField]
    InputField matrixInput = default; // マトリクス情報

    [SerializeField]
    ItemSlot[] slots = default; // すろっと

    private int row = 0;
    private int col = 0;
    private float marginRight = 0;
    private float marginBottom = 0;
    private int[,] matrix = default;

    void Start()
    {
        // Row and col edits only store the value and recolour the field. A new size takes effect
        // at the next matrix edit, because parseMatrix runs only there and in Start.
        rowInput.onValueChanged.AddListener(_ =>
        {
            // On failure TryParse writes 0 into row, so bad text leaves row at 0 rather than at
            // its last good value.
            if (int.TryParse(rowInput.text, out row))
            {
                rowInput.GetComponent<Image>().color = Color.white;
            }
            else
            {
                rowInput.GetComponent<Image>().color = Color.red;
            }
        });

        colInput.onValueChanged.AddListener(_ =>
        {
            if (int.TryParse(colInput.text, out col))
            {
                colInput.GetComponent<Image>().color = Color.white;
            }
            else
            {
                colInput.GetComponent<Image>().color = Color.red;
            }
        });

        marginRightInput.onValueChanged.AddListener(_ =>
        {
            if (float.TryParse(marginRightInput.text, out marginRight))
            {
                marginRightInput.GetComponent<Image>().color = Color.white;
            }
            else
            {
                marginRightInput.GetComponent<Image>().color = Color.red;
            }
            Apply();
        });

        marginBottomInput.onValueChanged.AddListener(_ =>
        {
            if (float.TryParse(marginBottomInput.text, out marginBottom))
            {
                marginBottomInput.GetComponent<Image>().color = Color.white;
            }
            else
            {
                marginBottomInput.GetComponent<Image>().color = Color.red;
            }
            Apply();
        });

        matrixInput.onValueChanged.AddListener(_ =>
        {
            parseMatrix();
            Apply();
        });

        // int.Parse and float.Parse throw on non-numeric text, so each field's initial text in the
        // scene must already be a valid number.
        row = int.Parse(rowInput.text);
        col = int.Parse(colInput.text);
        marginRight = float.Parse(marginRightInput.text);
        marginBottom = float.Parse(marginBottomInput.text);
        parseMatrix();
        Apply();
    }

    /// <summary>
    /// A new layout object is built on every call, so no layout state carries over between applies.
    /// </summary>
    void Apply()
    {
        var gsl = new AutoLayoutSlotTest();
        gsl.ApplyTest(matrix, slots, CenterPos.position, marginRight, marginBottom);
    }

    void parseMatrix()
    {
        // Cells are read row-major with x changing fastest. With row=3, col=2 and text
        // "1,2,3,4,5,6", cell [1,0] reads entry 1*3+0=3, which is 4. Extra entries are ignored.
        var matrixStg = matrixInput.text.Split(',');
        // The first index is y over col and the second is x over row. Mathf.Max keeps a negative
        // size from throwing; with a size of 0 the loops never run and the field colour is left
        // unchanged.
        matrix = new int[Mathf.Max(col, 0), Mathf.Max(row, 0)];
        for (var y = 0; y < col; y++)
        {
            for (var x = 0; x < row; x++)
            {
                // Too few entries for col*row cells marks the field red.
                if (matrixStg.Length <= y * row + x)
                {
                    matrixInput.GetComponent<Image>().color = Color.red;
                    // On any failure matrix becomes int[1,0], which has no cells, so Apply still
                    // receives a non-null but empty map.
                    matrix = new int[1, 0];
                    return;
                }

                // TryParse writes straight into the cell. The field turns white again after every
                // cell that parses.
                if (int.TryParse(matrixStg[y * row + x], out matrix[y, x]))
                {
                    matrixInput.GetComponent<Image>().color = Color.white;
                }
                else
                {
                    matrixInput.GetComponent<Image>().color = Color.red;
                    matrix = new int[1, 0];
                    return;
                }
            }
        }
    }
}
