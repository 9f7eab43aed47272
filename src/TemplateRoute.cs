/*
 * Turns each attribute of its tag, other than "name" and "storage", into a named route whose text
 * is compiled by Expression.Create, and Run executes the current route's expression. The current
 * route is restored from the TemplateStorage named by "storage" under the key "Route.<game object
 * name>", or else falls back to the first route in attribute order. Set and Run rely on mStorage
 * and mRoutes, so OnSetup must run first.
 */
using System.Collections.Generic;
using System.Linq;

public class TemplateRoute : TemplateBase
{
	private TemplateStorage mStorage;
	
	private class Route
	{
		public string Name;
		public string Data;
		public IExpression Expression;
	}
	
	private Dictionary<string, Route> mRoutes = new Dictionary<string, Route>();
	
	private Route mCurrent;
	
	public TemplateRoute()
	{
	}
	
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		var storage = Tag.FindAttribute("storage");
		if (storage != null)
		{
			// TemplateRoot sets its instance before it builds and sets up its children, so the
			// lookup works during OnSetup.
			mStorage = TemplateRoot.Instance.FindTemplate<TemplateStorage>(storage.Value);
			if (mStorage == null)
			{
				UnityEngine.Debug.LogError("TemplateRoute - please specify correct parameter: storage");
			}
		}
		else
		{
			UnityEngine.Debug.LogError("TemplateRoute - parameter reqired: storage");
		}
		
		var routes = ExtractRoutes(tag);
		
		// These two attributes configure the template itself and must not become routes.
		routes.RemoveAll(r => r.Name == "name");
		routes.RemoveAll(r => r.Name == "storage");
		
		// Expressions are stored on the route objects in place; each one is created with this
		// template as its owner.
		GenerateExpressions(routes);
		
		mRoutes = GenerateDictionary(routes);
		
		// The routes must be built before this call, because SetCurrent looks the stored name up
		// in mRoutes.
		SetCurrent(routes, mRoutes);
	}

	public void Set(string name)
	{
		// The chosen route is persisted under "Route.<object name>" so it is restored by
		// SetCurrent on the next launch; an unknown name keeps the current route.
		Route route;
		if (mRoutes.TryGetValue(name, out route) == true)
		{
			mCurrent = route;
			mStorage.SetValue(StorageName, name);
		}
		else
		{
			UnityEngine.Debug.LogErrorFormat("TemplateRoute.Set - route is not available: {0}", name);
		}
	}
	
	public void Run()
	{
		if (mCurrent != null)
		{
			mCurrent.Expression.Execute();
		}
		else
		{
			UnityEngine.Debug.LogErrorFormat("TemplateRoute.Run - current route not available: {0}", name);
		}
	}
	
	private Route Current
	{
		get{ return mCurrent; }
	}
	
	private string StorageName
	{
		get
		{
			// For a game object named "Menu", the key is "Route.Menu".
			return string.Join(".", new string[]
				{
					"Route",
					gameObject.name,
				});
		}
	}
	
	private List<Route> ExtractRoutes(UTXmlParser.Tag tag)
	{
		List<Route> routes = new List<Route>();
		
		// Routes keep the attribute order, which makes the first attribute the default route.
		foreach (var attribute in tag.Attributes)
		{
			routes.Add(new Route
				       {
				       	Name = attribute.Name,
				       	Data = attribute.Value,
				       });
		}
		
		return routes;
	}

	private List<Route> GenerateExpressions(List<Route> routes)
	{
		foreach (var route in routes)
		{
			route.Expression = Expression.Create(this, route.Data);
		}
		
		return routes;
	}
	
	private Dictionary<string, Route> GenerateDictionary(List<Route> routes)
	{
		Dictionary<string, Route> dictionary = new Dictionary<string, Route>();
		
		foreach (var route in routes)
		{
			dictionary.Add(route.Name, route);
		}
		
		return dictionary;
	}
	
	private void SetCurrent(List<Route> routes, Dictionary<string, Route> routesDictionary)
	{
		if (mStorage.HasKey(StorageName))
		{
			string routeName = (string)mStorage.GetValue(StorageName);
			// On a miss, TryGetValue sets mCurrent to null, so Run logs an error until Set picks a
			// valid route.
			if (routesDictionary.TryGetValue(routeName, out mCurrent) == false)
			{
				UnityEngine.Debug.LogError("TemplateRoute.SetCurrent - not possible to set current route;");
			}
		}
		else
		{
			// Requires at least one route attribute besides "name" and "storage".
			mCurrent = routes.First();
		}
	}
}
