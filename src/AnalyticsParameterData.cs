using System;
using Firebase.Analytics;

// One analytics parameter: a name, a value and a priority (a lower number is kept first when
// Unity Analytics cuts an event to ten parameters).
public class AnalyticsParameterData
{
    public const int FIRST_PRIORITY = 1;
    public const int SECOND_PRIORITY = 2;
    public const int THIRD_PRIORITY = 3;
    public const int DEFAULT_PRIORITY = 4;

    public string parameterName;
    public object parameterValue;
    public int priority;

    public AnalyticsParameterData(string name, object value, int priority = DEFAULT_PRIORITY)
    {
        parameterName = name;
        parameterValue = value;
        this.priority = priority;
    }

    public Parameter fireBaseParameter
    {
        get
        {
            if (parameterValue is int || parameterValue is long || parameterValue is short || parameterValue is byte)
                return new Parameter(parameterName, Convert.ToInt64(parameterValue));
            if (parameterValue is float || parameterValue is double || parameterValue is decimal)
                return new Parameter(parameterName, Convert.ToDouble(parameterValue));
            return new Parameter(parameterName, parameterValue == null ? string.Empty : parameterValue.ToString());
        }
    }
}
