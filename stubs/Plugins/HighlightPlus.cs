// Stand-in for the HighlightPlus asset (HighlightEffect, HighlightProfile). Not HighlightPlus:
// nothing is drawn; the effect only holds whether it is on and its profile.
using UnityEngine;

namespace HighlightPlus
{
    /// <summary>A highlight look; holds nothing here.</summary>
    public class HighlightProfile : ScriptableObject { }

    public class HighlightEffect : MonoBehaviour
    {
        public bool highlighted;
        public HighlightProfile profile;

        public void SetHighlighted(bool state) => highlighted = state;
        public void ProfileLoad(HighlightProfile profile) => this.profile = profile;
        /// <summary>A hit flash is drawing only; nothing happens here.</summary>
        public void HitFX() { }
    }
}
