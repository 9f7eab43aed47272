/*
 * Empty template type; TemplateOptions derives from it.
 */
using UnityEngine;

public class TemplateMenu : TemplateBase
{
}
