/*
 * Colors a group of widgets as one button. It remembers each widget's starting color and tweens
 * all of them to those colors when enabled, or to disabledColor when disabled. The remembered
 * colors can be replaced or read per widget through its GameObject.
 */
using UnityEngine;

public class UIButtonMulti : MonoBehaviour
{
    public Color disabledColor;
    public UIWidget[] buttonWidgets;
    Color[] widgetColors;
    bool isInit = false;

    /// <summary>
    /// Caches each widget's current color once. isInit lets UpdateColor call this itself when used
    /// before Unity has run Awake.
    /// </summary>
    void Awake()
    {
        if (!isInit)
        {
            int length = buttonWidgets.Length;
            if (length > 0)
            {
                widgetColors = new Color[length];
                for (int i = 0; i < length; i++)
                    widgetColors[i] = buttonWidgets[i].color;
            }
        }

        isInit = true;
    }

    public void UpdateColor(bool shouldBeEnabled, bool immediate = false)
    {
        if (!isInit)
            Awake();

        int length = buttonWidgets.Length;
        // With no widgets the cache stays null, and the length check short-circuits before it is
        // read.
        if (length > 0 && widgetColors.Length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                Color c = (shouldBeEnabled) ? widgetColors[i] : disabledColor;
                // Each widget tweens over 0.15 seconds. When immediate is set, the widget jumps to
                // the end color and the tween is disabled.
                TweenColor tc = TweenColor.Begin(buttonWidgets[i].gameObject, 0.15f, c);

                if (tc != null)
                {
                    if (immediate)
                    {
                        tc.value = c;
                        tc.enabled = false;
                    }
                }
            }            
        }
    }

    public void adjustColor(GameObject obj, Color color)
    {
        int length = buttonWidgets.Length;
        if (length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                if (buttonWidgets[i].gameObject == obj)
                {
                    widgetColors[i] = color;
                    break;
                }
            }
        }
    }

    public Color getColor(GameObject obj)
    {
        int length = buttonWidgets.Length;
        if (length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                if (buttonWidgets[i].gameObject == obj)
                {
                    return widgetColors[i];
                }
            }
        }
        // Reached when no listed widget belongs to obj.
        throw new System.Exception("No Object Found");
    }
}
