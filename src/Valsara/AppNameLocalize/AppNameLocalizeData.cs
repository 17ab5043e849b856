using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valsara.AppNameLocalize
{
    /// <summary>
    /// The app's name in each language it is localised to. GarriRixppNameLocalize loads it from
    /// Resources at GarriRixppName/LocalizeData.
    /// </summary>
    public sealed class AppNameLocalizeData : ScriptableObject
    {
        [Serializable]
        public sealed class LocalizedName
        {
            public SystemLanguage Language;
            public string Name;
        }

        public List<LocalizedName> Names = new List<LocalizedName>();

        /// <summary>
        /// True when a non-empty name is held for Application.systemLanguage.
        /// </summary>
        public bool HasLanguage()
        {
            var lang = Application.systemLanguage;
            return Names.Exists(n => n.Language == lang && !string.IsNullOrEmpty(n.Name));
        }
    }
}
