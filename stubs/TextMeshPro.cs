// Заглушка (stand-in) TextMeshPro: текст и его цвет.
namespace TMPro
{
    public sealed class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
