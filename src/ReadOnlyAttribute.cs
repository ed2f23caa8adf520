using System;

/// <summary>
/// Shows a field in the inspector without letting it be edited. In the global namespace, so it is
/// the one [ReadOnly] names even in files that import an editor add-on with its own.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute {
}
