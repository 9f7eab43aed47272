using UnityEngine;

/// <summary>
/// Type used for "Animation" tags. It adds no behaviour of its own.
/// </summary>
public class TemplateAnimation : TemplateBase
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
