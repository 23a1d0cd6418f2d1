// Stand-in for the renderer: a text "screen" listing each active object of the scene down to the windows, and
// every visible widget below them with its value.
using System.Text;

namespace UnityEngine
{
    public static class TextScreen
    {
        public static string Render()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in EngineLoop.roots.ToArray())
            {
                Write(root, "", 0, sb);
            }
            return sb.ToString();
        }

        static void Write(GameObject go, string prefix, int depth, StringBuilder sb)
        {
            TweenAlpha fade = go.GetComponent<TweenAlpha>();
            if (!go.activeSelf || fade != null && fade.value <= 0f)
            {
                return;
            }
            string path = prefix + go.name;
            string values = "";
            foreach (Component comp in go.components)
            {
                values += Describe(comp);
            }
            if (depth <= 1 || values != "")
            {
                sb.Append(path).Append(values).Append('\n');
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Write(child.gameObject, path + "/", depth + 1, sb);
            }
        }

        static string Describe(Component comp)
        {
            if (comp is UILabel)
            {
                return " \"" + ((UILabel)comp).text + "\"";
            }
            UISprite sprite = comp as UISprite;
            if (sprite != null && (sprite.spriteName != "" || sprite.fillAmount < 1f || sprite.color.a < 1f))
            {
                return " [" + sprite.spriteName + (sprite.fillAmount < 1f ? " fill " + sprite.fillAmount.ToString("0.00") : "")
                    + (sprite.color.a < 1f ? " alpha " + sprite.color.a.ToString("0.00") : "") + "]";
            }
            UITexture texture = comp as UITexture;
            if (texture != null && texture.enabled && texture.mainTexture != null && !string.IsNullOrEmpty(texture.mainTexture.name))
            {
                return " <" + texture.mainTexture.name + ">";
            }
            if (comp is UIInput)
            {
                UIInput input = (UIInput)comp;
                return " input \"" + (input.value == "" ? input.defaultText : input.value) + "\"";
            }
            if (comp is UIToggle)
            {
                return ((UIToggle)comp).value ? " (on)" : " (off)";
            }
            if (comp is UISlider)
            {
                return " slider " + ((UISlider)comp).value.ToString("0.00");
            }
            if (comp is UIButton)
            {
                return ((UIButton)comp).isEnabled ? " (button)" : " (disabled)";
            }
            return "";
        }
    }
}
