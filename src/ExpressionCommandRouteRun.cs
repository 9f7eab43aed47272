/*
 * Runs a TemplateRoute named by the single input; the route is found under TemplateRoot on first
 * use and cached afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandRouteRun : ExpressionCommand
{
    private TemplateRoute mRoute;

    public ExpressionCommandRouteRun() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 1:
                RouteRun(input.ElementAt(0).ValueAsString);
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandRouteRun '{0}' has incorrect parameters", name));
                break;
        }
    }

    /// <summary>
    /// The parameter called name hides the inherited name, so the error log uses gameObject.name to
    /// identify this command.
    /// </summary>
    public void RouteRun(string name)
    {
        // A failed lookup leaves mRoute null, so the next call searches again.
        if(mRoute == null)
            mRoute = TemplateRoot.Instance.FindTemplate<TemplateRoute>(name);
        if(mRoute != null)
            mRoute.Run();
        else
            Debug.LogError(string.Format("ExpressionCommandRouteRun '{0}' can't find TemlateRoute: {1}", gameObject.name, name));
    }
}
