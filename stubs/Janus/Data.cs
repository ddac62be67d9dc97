/*
 * Data.cs - part of the small stand-in for the Janus grid library (a commercial third-party control
 * suite). The reader GUI imports the namespace Janus.Data (bfUtils.cs) without using anything from
 * it; this file exists so that the namespace the GUI imports exists.
 */

namespace Janus.Data
{
    /// <summary>
    /// How a grid filter condition compares a value (only here so that the namespace exists).
    /// </summary>
    public enum ConditionOperator
    {
        /// <summary>The value equals the condition's value.</summary>
        Equal,
        /// <summary>The value contains the condition's value.</summary>
        Contains
    }
}
