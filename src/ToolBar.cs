using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The name of a tool shown where it was picked up in a battle (SHOW_TOOLBAR).
/// </summary>
public class ToolBar : MonoBehaviour
{
    public Text m_tfName;

    public void SetText(string text)
    {
        m_tfName.text = text;
    }
}
