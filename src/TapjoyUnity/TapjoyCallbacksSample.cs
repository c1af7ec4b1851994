/*
 * Supplies Tapjoy's runtime callbacks, giving an empty string as the Fyber user id.
 */
using UnityEngine;

namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId()
        {
            return string.Empty;
        }
    }
}
