/*
 * Contract for supplying a string value for a named localization parameter.
 */
using UnityEngine;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue (string Param);
    }
}
