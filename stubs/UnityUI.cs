// Заглушка (stand-in) Unity UI (UnityEngine.UI): то, что показывают и двигают скрипты игры.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Image : Graphic
    {
    }

    public sealed class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        // Значение всегда в пределах; слушатели зовутся, когда оно меняется
        public float value
        {
            // Changing minValue or maxValue here only takes effect when value is read and calls no
            // listener, unlike Unity, which re-clamps the stored value and notifies listeners.
            get => Mathf.Clamp(current, minValue, maxValue);
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped != this.value)
                {
                    current = clamped;
                    onValueChanged.listeners.ForEach(listener => listener(clamped));
                }
            }
        }

        public sealed class SliderEvent
        {
            internal readonly List<Action<float>> listeners = new List<Action<float>>();

            public void AddListener(Action<float> call)
            {
                listeners.Add(call);
            }
        }
    }
}
