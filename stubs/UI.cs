// Stand-in for Unity's UI controls (UnityEngine.UI.Slider, TMPro.TMP_InputField), not the engine:
// they hold what the host types or slides into them.
using System;

namespace UnityEngine.UI
{
    public class Slider
    {
        public float minValue;
        public float maxValue = 1;
        float current;

        // Kept inside the slider's range
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }
}

namespace TMPro
{
    public class TMP_InputField
    {
        public string text = "";
    }
}
