using UnityEngine;

public class TemplateSprite : TemplateBase
{
	public TemplateSprite()
	{
	}
	
	/// <summary>
	/// Unity message stubs with no behaviour.
	/// </summary>
	private void Start()
	{

	}

	// Update is called once per frame
	private void Update()
	{

	}
}
