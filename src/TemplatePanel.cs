/*
 * Empty template type; OutMessage looks up one named "Panel.Test".
 */
using UnityEngine;


public class TemplatePanel : TemplateBase
{
}
