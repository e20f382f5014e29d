// Stand-in for the publisher's SDK (QUAVERIA_UTIL's COPPA age policy and the cross-promotion
// manager). The age check is the SDK's part: it answers an adult user unless a test or the
// Player sets COPPA_AgeType; the cross-promotion button is only printed.
using UnityEngine;

namespace QUAVERIA_UTIL
{
    public static class PolicyConnector
    {
        public enum COPPA_AGE_TYPE { UNDER, OVER }
        public static COPPA_AGE_TYPE COPPA_AgeType = COPPA_AGE_TYPE.OVER;
    }
}

public class CrosspromotionManager : MonoBehaviour
{
    public void SetWorldMapButton(Transform parent) { Debug.Log("[crosspromotion] world map button under " + (parent != null ? parent.name : "null")); }
}
