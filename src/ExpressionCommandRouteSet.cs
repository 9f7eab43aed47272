/*
 * Passes an attribute string to a TemplateRoute's Set method. The two inputs are the route name
 * and the attribute, and the route is cached after it is first found.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandRouteSet : ExpressionCommand
{
    private TemplateRoute mRoute;

    public ExpressionCommandRouteSet() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 2:
                RouteSet(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandRouteSet '{0}' has incorrect parameters", name));
                break;
        }
    }

    /// <summary>
    /// The parameter called name hides the inherited name, so the log uses gameObject.name. Only
    /// the first route found is ever set.
    /// </summary>
    public void RouteSet(string name, string attribute)
    {
        if(mRoute == null)
            mRoute = TemplateRoot.Instance.FindTemplate<TemplateRoute>(name);
        if(mRoute != null)
            mRoute.Set(attribute);
        else
            Debug.LogError(string.Format("ExpressionCommandRouteSet '{0}' can't find TemlateRoute: {1}", gameObject.name, name));
    }
}
