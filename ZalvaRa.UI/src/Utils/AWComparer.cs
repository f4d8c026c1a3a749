using System;
using System.Collections.Generic;
using ZalvaRa.UI.ArtifactViews;

namespace ZalvaRa.UI
{
    /// <summary>
    /// Orders wrapped artifacts by the name they show (ArtifactWrap.ToString, active language).
    /// </summary>
    class AWComparer : IComparer<ArtifactWrap>
    {
        public int Compare(ArtifactWrap x, ArtifactWrap y)
        {
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }
    }
}
