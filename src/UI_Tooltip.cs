using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one tooltip of the UI, reached through the static methods. The text function is read again
/// every frame while the tooltip shows.
/// </summary>
public class UI_Tooltip : MonoBehaviour
{
    private static UI_Tooltip _instance;

    [SerializeField] private Text _tooltipText;

    private Func<string> _getTooltipTextFunc;

    private void Awake()
    {
        _instance = this;
        HideTooltip();
    }

    private void Update()
    {
        _tooltipText.text = _getTooltipTextFunc();
    }

    private void ShowTooltip(Func<string> getTooltipTextFunc)
    {
        _getTooltipTextFunc = getTooltipTextFunc;
        gameObject.SetActive(true);
        Update();
    }

    private void HideTooltip()
    {
        gameObject.SetActive(false);
    }

    public static void ShowTooltip_Static(string tooltipText)
    {
        _instance.ShowTooltip(() => tooltipText);
    }

    public static void ShowTooltip_Static(Func<string> getTooltipTextFunc)
    {
        _instance.ShowTooltip(getTooltipTextFunc);
    }

    public static void HideTooltip_Static()
    {
        _instance.HideTooltip();
    }
}
