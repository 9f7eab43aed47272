/*
 * Forms a tree of template components built from parsed XML tags. BuildChildren turns each child
 * tag into a component of type "Template" plus the tag name, attaches it to a found, cloned, new
 * or the same GameObject, and recurses. SetupChildren then calls OnSetup top-down with the stored
 * tag, and StartChildren calls OnStart the same way, so BuildChildren must run first. The lookups
 * differ in reach: GetChild* checks direct children, FindTemplate searches the whole subtree, and
 * ResolveTemplate climbs through ancestors.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public abstract class TemplateBase : MonoBehaviour
{
    /// <summary>
    /// A single slot: ExecuteAfter(a, 2) followed by ExecuteAfter(b, 1) runs b at 1 s and nothing
    /// at 2 s.
    /// </summary>
    private ICommand mCommandToExecuteAfter = null;
	/// <summary>
	/// Kept in tag order, so lookups that stop at the first match return the earliest child.
	/// </summary>
	private List<TemplateBase> mChildren = new List<TemplateBase>();
	
	protected TemplateBase()
	{
	}
	
	public UTXmlParser.Tag Tag { 
        get; 
        set; 
    }
	
	public TemplateBase Root
	{
		get 
        { 
            return FindRoot(); 
        }
	}
	
	public TemplateBase Parent
	{
		get;
		set;
	}

    public TemplateBase Context
    {
        get;
        set;
    }

	public List<TemplateBase> Children
	{
		get 
        { 
            return mChildren; 
        }
	}

	/// <summary>
	/// Called on each built child after its own subtree has been built.
	/// </summary>
	public virtual void OnBuild()
	{
	}
	
	/// <summary>
	/// Receives the tag stored by BuildChildren; it is called from SetupChildren before any child's
	/// setup.
	/// </summary>
	public virtual void OnSetup(UTXmlParser.Tag tag)
	{
	}
	
	public virtual void OnStart()
	{
	}
	
	public virtual void OnShown()
	{
	}
	
	public void BuildChildren(UTXmlParser.Tag tag)
	{
		Tag = tag;
			
		// Each child tag is handled according to its name and bind attributes; every path builds
		// the new template's children and then calls its OnBuild.
		foreach (UTXmlParser.Tag child in tag.Children)
		{
			UTXmlParser.Attribute attributeName = child.FindAttribute("name");
			UTXmlParser.Attribute attributeBind = child.FindAttribute("bind");
			
			if (attributeName != null && attributeBind != null)
			{
                // Name and bind: the bound node becomes an inactive prototype, and a clone under
                // the same parent carries the template.
                GameObject source = FindNode(attributeBind.Value);
                if (source == null)
                {
                    // A missing bind node skips this child tag and its whole subtree; FindNode has
                    // already logged the error.
                    continue;
                }
                source.SetActive(false);

                GameObject target = Instantiate(source, source.transform.position, source.transform.rotation) as GameObject;
                target.transform.parent = source.transform.parent;
                target.transform.localScale = source.transform.localScale;
                target.SetActive(false);

                TemplateBase template = InstantiateTemplate(target, child.Name);
				AddTemplate(template);
				// Setting the component name renames the clone's GameObject, which is what the
				// name-based lookups compare.
				template.name = attributeName.Value;
				template.BuildChildren(child);
				template.OnBuild();
			}
			else if (attributeBind != null)
			{
				GameObject source = FindNode(attributeBind.Value);
				if (source == null)
				{
					continue;
				}

				// Bind only: the template is added to the existing node itself, which keeps its
				// name.
				TemplateBase template = InstantiateTemplate(source, child.Name);
				AddTemplate(template);
				template.Tag = child;
				template.BuildChildren(child);
				template.OnBuild();
			}
			else if (attributeName != null)
			{
				// Name only: a new empty GameObject is created as a child of this one.
				GameObject go = new GameObject(attributeName.Value);
				go.transform.parent = gameObject.transform;
	
				TemplateBase template = InstantiateTemplate(go, child.Name);
				AddTemplate(template);
				template.name = attributeName.Value;
				template.BuildChildren(child);
				template.OnBuild();
			}
			else
			{
				// Neither attribute: the template goes on this same GameObject, which then carries
				// several template components.
				TemplateBase template = InstantiateTemplate(gameObject, child.Name);
				AddTemplate(template);
				template.BuildChildren(child);
				template.OnBuild();
			}
		}
	}

	public void SetupChildren()
	{
		if (Tag != null)
		{
			// A template that never got a tag is not set up itself, but its children still are.
			OnSetup(Tag);
		}
		
		foreach (TemplateBase child in Children)
		{
			child.SetupChildren();
		}
	}
	
	public void StartChildren()
	{
		OnStart();
		
		foreach (TemplateBase child in Children)
		{
			child.StartChildren();
		}
	}
	
	/// <summary>
	/// Adds a "Template"+name component on this GameObject without a tag, so SetupChildren will not
	/// call its OnSetup.
	/// </summary>
	public TemplateBase AddTemplate(string name)
	{
		TemplateBase template = InstantiateTemplate(gameObject, name);
		AddTemplate(template);
		return template;
	}
	
	public void AddTemplate(TemplateBase template)
	{
		Children.Add(template);
		template.Parent = this;
	}
	
	public TemplateBase GetChildTemplate(string name)
	{
		foreach (TemplateBase child in Children)
		{
			if (child.name == name)
			{
				return child;
			}
		}
		
		return null;
	}
	
	public T GetChildTemplate<T>() where T : TemplateBase
	{
		foreach (TemplateBase child in Children)
		{
			if (child is T)
			{
				return child as T;
			}
		}
		
		return null;
	}
	
	public T GetChildTemplate<T>(string name) where T : TemplateBase
	{
		foreach (TemplateBase child in Children)
		{
			if (child is T && child.name == name)
			{
				return child as T;
			}
		}
		
		return null;
	}
	
	public IEnumerable<TemplateBase> GetChildrenTemplate(string name)
	{
		List<TemplateBase> children = new List<TemplateBase>();

		foreach (TemplateBase child in Children)
		{
			if (child.name == name)
			{
				children.Add(child);
			}
		}
		
		return children;
	}

	public IEnumerable<T> GetChildrenTemplate<T>() where T : TemplateBase
	{
		List<T> children = new List<T>();
		
		foreach (TemplateBase child in Children)
		{
			if (child is T)
			{
				children.Add(child as T);
			}
		}
		
		return children;
	}
	
	public IEnumerable<T> GetChildrenTemplate<T>(string name) where T : TemplateBase
	{
		List<T> children = new List<T>();

		foreach (TemplateBase child in Children)
		{
			if (child is T && child.name == name)
			{
				children.Add(child as T);
			}
		}
		
		return children;
	}
	
	public TemplateBase FindTemplate(string name)
	{
		// Depth-first over the subtree, including this node, with a case-insensitive name match;
		// the first hit in tag order wins.
		if (string.Equals(gameObject.name, name, StringComparison.OrdinalIgnoreCase))
		{
			return this;
		}
		
		foreach (TemplateBase child in Children)
		{
			TemplateBase template = child.FindTemplate(name);
			if (template != null)
			{
				return template;
			}
		}		
		
		return null;
	}
	
	public T FindTemplate<T>(string name) where T : class
	{
		// Name and type must match at the same node; a node with the right name but the wrong type
		// is passed over.
		if (string.Equals(gameObject.name, name, StringComparison.OrdinalIgnoreCase) && this is T)
		{
			return this as T;
		}
			
		foreach (TemplateBase child in Children)
		{
			T template = child.FindTemplate<T>(name);
			if (template != null)
			{
				return template;
			}
		}		
		
		return null;
	}
	
	public T FindTemplate<T>() where T : class
	{
		if (this is T)
		{
			return this as T;
		}
		
		foreach (TemplateBase child in Children)
		{
			T template = child.FindTemplate<T>();
			if (template != null)
			{
				return template;
			}
		}		
		
		return null;
	}
	
	public IEnumerable<T> FindAllTemplates<T>() where T : class
	{
		List<T> templates = new List<T>();

		if (this is T)
		{
			templates.Add(this as T);
		}

		foreach (TemplateBase child in Children)
		{
			IEnumerable<T> children = child.FindAllTemplates<T>();
			if (children.Any())
			{
				templates.AddRange(children);
			}
		}		
		
		return templates;
	}

	public TemplateBase ResolveTemplate(string name)
	{
		return ResolveTemplate(this, name);
	}
	
	public T ResolveTemplate<T>(string name) where T : TemplateBase
	{
		return ResolveTemplate<T>(this, name);
	}
	
	public T ResolveTemplate<T>() where T : TemplateBase
	{
		return ResolveTemplate<T>(this);
	}
	
	public GameObject FindNode(string name)
	{
        // FindNodeWide searches the GameObject hierarchy, inactive objects included, not the
        // template tree.
        GameObject go = FindNodeWide(gameObject, name);
        if (go != null)
        {
            return go.gameObject;
        }

        Debug.LogError(string.Format("Node can't be fount in hierarchy: {0}", name));
		
		return null;
	}

    public void DisableAfter(float seconds)
    {
        CancelInvoke("InvokedShownAfter");
        // Deactivates after 10% more than the given time, so 0.5 s becomes 0.55 s, and cancels a
        // pending OnShown call.
        Invoke("InvokedDisableAfter", seconds * 1.1f); 
    }
	
	public void ShownAfter()
	{
		ShownAfter(0);
	}
	
	public void ShownAfter(float seconds)
	{
        // Activates at once and cancels a pending deactivation; OnShown follows after the delay.
        gameObject.SetActive(true);

        CancelInvoke("InvokedDisableAfter");
        Invoke("InvokedShownAfter", seconds); 
	}
	
	public void ExecuteAfter(ICommand Command, float seconds)
	{
		mCommandToExecuteAfter = Command;
		Invoke("InvokedExecuteAfter", seconds); 
	}
	
	private TemplateBase FindRoot()
	{
		TemplateBase node = this;
		while (node.Parent != null)
        {
			node = node.Parent;
        }
		
		return node;
	}
	
	private TemplateBase InstantiateTemplate(GameObject go, string name)
	{
		// Case-insensitive type lookup, so a tag named "button" maps to TemplateButton.
		Type type = Type.GetType("Template" + name, false, true);
		TemplateBase template = go.AddComponent(type) as TemplateBase;
        if (template != null)
        {
            return template;
        }

        Debug.LogError(string.Format("Template can't be instantiated: {0}", name));

		return null;
	}
	
	private GameObject FindNodeWide(GameObject go, string name)
	{
		// Checks this object, then all its direct children, before descending, so a direct child
		// named X wins over an X nested deeper under an earlier sibling.
		if (string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase))
		{
			return go;
		}

		foreach (Transform child in go.transform)
		{
			if (string.Equals(child.name, name, StringComparison.OrdinalIgnoreCase))
			{
				return child.gameObject;
			}
		}	

		foreach (Transform child in go.transform)
		{
            GameObject found = FindNodeWide(child.gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
		
		return null;
	}

	private TemplateBase ResolveTemplate(TemplateBase t, string name)
	{
		// This node, then its direct children, then the same test on each ancestor; for example,
		// from a label under Menu/Panel, "score" finds a sibling of Panel under Menu.
		if (t.name == name)
		{
			return t;
		}
		
		TemplateBase template = t.GetChildTemplate(name);
		if (template != null)
		{
			return template;
		}
		
		if (t.Parent != null)
		{
			return ResolveTemplate(t.Parent, name);
		}

		return null;
	}
	
	private T ResolveTemplate<T>(TemplateBase t, string name) where T : TemplateBase
	{
		if (t.name == name && t is T)
		{
			return t as T;
		}
		
		T template = t.GetChildTemplate<T>(name);
		if (template != null)
		{
			return template;
		}
		
		if (t.Parent != null)
		{
			return ResolveTemplate<T>(t.Parent, name);
		}

		return null;
	}

	private T ResolveTemplate<T>(TemplateBase t) where T : TemplateBase
	{
		if (t is T)
		{
			return t as T;
		}
		
		T template = t.GetChildTemplate<T>();
		if (template != null)
		{
			return template;
		}
		
		if (t.Parent != null)
		{
			return ResolveTemplate<T>(t.Parent);
		}
		
		return null;
	}
	
	void InvokedDisableAfter()
	{
        gameObject.SetActive(false);
	}
    
	void InvokedShownAfter()
    {
        OnShown();
    }
    
	void InvokedExecuteAfter()
	{
		if (mCommandToExecuteAfter != null)
		{
			mCommandToExecuteAfter.Execute();
			mCommandToExecuteAfter = null;
		}
	}
}
