/*
 * Contract exposing a native ad's root GameObject and the UI Image and Text components for its
 * parts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Valsara.Mediation.Common
{
    public interface INativeAdObject
    {
        GameObject GetGameObject();
        Image GetIconRender();
        Image GetImageRender();
        /// <summary>
        /// count gives how many Images the caller asks for.
        /// </summary>
        List<Image> GetImageRenders(int count);
        Image GetAdChoicesRender();
        Text GetHeadlineTextRender();
        Text GetCallToActionTextRender();
    }
}
