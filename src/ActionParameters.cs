/*
 * A chainable set of action arguments keyed by ActionParametersKeys: Append sets or overwrites a
 * key and returns the same object, so calls can be chained; GetParameters returns the live
 * dictionary rather than a copy.
 */
using System.Collections.Generic;

public enum ActionParametersKeys
{
    targetTransform
}

public class ActionParameters
{
    private readonly Dictionary<ActionParametersKeys, object> parameters = new Dictionary<ActionParametersKeys, object>();

    public ActionParameters Append(ActionParametersKeys key, object value)
    {
        parameters[key] = value;
        return this;
    }

    public IDictionary<ActionParametersKeys, object> GetParameters()
    {
        return parameters;
    }
}
