/*
 * Drives the numbers, layout and merge-layout scenes and checks NumUnitConverter's unit text.
 * OnLog keeps only lines starting with "value: ", which the numbers scene writes once per frame.
 * Slots are found as Slots/SlotN for N from 1 to LayoutScene.SLOTS, and a slot counts as shown
 * while it is active. Input fields show a rejected value by turning red.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Valsara.Host;
using Xunit;

namespace Valsara.Tests
{
    /// <summary>The <c>numbers</c>, <c>layout</c> and <c>merge-layout</c> screens, and NumUnitConverter's rules.</summary>
    public class LayoutTests : SceneTest
    {
        private readonly List<string> logs = new List<string>();

        public LayoutTests() => Application.logMessageReceived += OnLog;

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            if (condition.StartsWith("value: ")) logs.Add(condition);
        }

        private static GameObject Slot(int n) => StandInLoop.Find("Slots/Slot" + n);
        private static int[] ActiveSlots => Enumerable.Range(1, LayoutScene.SLOTS).Where(n => Slot(n).activeSelf).ToArray();
        private static Color FieldColor(string path) => StandInLoop.Find(path).GetComponent<Image>().color;

        [Fact]
        public void NumbersLogsOneValuePerFrame()
        {
            Start("numbers");
            // The first value is logged at start, and each tick adds one more up to 19; further
            // time adds none.
            Assert.Equal(new[] { "value: 9 -> 9" }, logs);
            for (int frame = 2; frame <= 19; frame++)
            {
                Commands.Tick();
                Assert.Equal(frame, logs.Count);
            }
            Commands.Tick(0.5f);
            Assert.Equal(19, logs.Count);
            // Values keep at most three significant digits: 92233 as 92.2K, 922337 as 922K, and
            // long.MaxValue as 9.22Qi.
            Assert.Equal("value: 92233 -> 92.2K", logs[4]);
            Assert.Equal("value: 922337 -> 922K", logs[5]);
            Assert.Equal("value: 9223372036854775807 -> 9.22Qi", logs[18]);
        }

        [Fact]
        public void GridLayoutPlacesTheMatrixRowByRow()
        {
            Start("layout");
            Assert.Equal(16, ActiveSlots.Length);

            // The six entries form two rows, 1,2,0 then 3,4,5. 0 is an empty cell, so slots 1 to 5
            // show.
            Commands.Type("Canvas/AutoLayoutSlotTest/Row", "3");
            Commands.Type("Canvas/AutoLayoutSlotTest/Col", "2");
            Commands.Type("Canvas/AutoLayoutSlotTest/Matrix", "1,2,0,3,4,5");
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, ActiveSlots);
            Vector3 P(int n) => Slot(n).transform.position;
            Assert.Equal(P(1).y, P(2).y, 3);
            Assert.Equal(P(3).y, P(5).y, 3);
            Assert.True(P(1).y > P(3).y);
            Assert.True(P(1).x < P(2).x && P(3).x < P(4).x && P(4).x < P(5).x);
            // Each row is centred on the centre (0, -1).
            Assert.Equal(0f, (P(1).x + P(2).x) / 2, 3);
            Assert.Equal(0f, P(4).x, 3);
            Assert.Equal(-1f, (P(1).y + P(3).y) / 2, 3);

            // Non-numeric margin text or a bad matrix entry turns the field red, and a valid
            // matrix turns it white again.
            Commands.Type("Canvas/AutoLayoutSlotTest/MarginRight", "wide");
            Assert.Equal(Color.red, FieldColor("Canvas/AutoLayoutSlotTest/MarginRight"));
            Commands.Type("Canvas/AutoLayoutSlotTest/Matrix", "1,2,x");
            Assert.Equal(Color.red, FieldColor("Canvas/AutoLayoutSlotTest/Matrix"));
            Commands.Type("Canvas/AutoLayoutSlotTest/Matrix", "1,2,0,3,4,5");
            Assert.Equal(Color.white, FieldColor("Canvas/AutoLayoutSlotTest/Matrix"));
        }

        [Fact]
        public void MergeLayoutShowsTheCountAndShrinksAbove12()
        {
            Start("merge-layout");
            const string field = "Canvas/MergeSlotLayoutTest/SlotCount";
            // One slot shows at start. Up to 12 slots keep scale 1 and 13 shrink to 0.9; 0 is
            // valid and shows none, while non-numeric text shows none and turns the field red.
            Assert.Single(ActiveSlots);

            Commands.Type(field, "5");
            Assert.Equal(5, ActiveSlots.Length);
            Assert.Equal(1f, Slot(1).transform.localScale.x, 3);

            Commands.Type(field, "13");
            Assert.Equal(13, ActiveSlots.Length);
            Assert.Equal(0.9f, Slot(1).transform.localScale.x, 3);

            Commands.Type(field, "0");
            Assert.Empty(ActiveSlots);
            Assert.Equal(Color.white, FieldColor(field));

            Commands.Type(field, "many");
            Assert.Empty(ActiveSlots);
            Assert.Equal(Color.red, FieldColor(field));
        }

        /// <summary>
        /// 999 stays as it is; 1999 becomes 1.99K, cut rather than rounded up to 2.00K.
        /// </summary>
        [Theory]
        [InlineData(999, "999")]
        [InlineData(1999, "1.99K")]
        public void UnitThresholdsCutToThreeDigits(long value, string expected) =>
            Assert.Equal(expected, NumUnitConverter.GetUnitStg(value));

        [Fact]
        public void UnitsStepEvery1000()
        {
            // Each pass multiplies by 1000, so the suffixes run from 1e3 to 1e18, each shown as
            // 1.00; 1e18 still fits in a long.
            long step = 1;
            foreach (var unit in new[] { "K", "M", "B", "T", "Qa", "Qi" })
            {
                step *= 1000;
                Assert.Equal("1.00" + unit, NumUnitConverter.GetUnitStg(step));
            }
        }
    }
}
