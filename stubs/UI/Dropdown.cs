// Stand-in for UnityEngine.UI.Dropdown: a list of options and the chosen index.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>A drop-down choice.</summary>
    public class Dropdown : Selectable
    {
        private int chosen;

        [Serializable]
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();

        /// <summary>Index of the chosen option, clamped to the list.</summary>
        public int value
        {
            get => chosen;
            set => chosen = Math.Max(0, Math.Min(value, options.Count - 1));
        }

        public override string StandInDescribe()
        {
            if (!isActiveAndEnabled) return null;
            string label = chosen < options.Count ? options[chosen]?.text : "";
            return $"dropdown \"{label}\" ({chosen + 1}/{options.Count})";
        }
    }
}
