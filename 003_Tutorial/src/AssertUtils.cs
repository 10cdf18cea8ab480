using System.IO;
using CommonAssertUtils = Dranera.Troopers.Common.Utils.AssertUtils;

/// <summary>
/// The client's argument guards: the shared library's, which the client's files use without its
/// namespace, and the check that a resource was found.
/// </summary>
public static class AssertUtils
{
    public static void NotNull(object argument, string argumentName)
    {
        CommonAssertUtils.NotNull(argument, argumentName);
    }

    public static void NotEmpty(string argument, string argumentName)
    {
        CommonAssertUtils.NotEmpty(argument, argumentName);
    }

    public static void IsValidArg(bool condition, string argumentName)
    {
        CommonAssertUtils.IsValidArg(condition, argumentName);
    }

    public static void IsValidArg(bool condition, string argumentName, string errorMessage)
    {
        CommonAssertUtils.IsValidArg(condition, argumentName, errorMessage);
    }

    /// <summary>
    /// A missing resource throws FileNotFoundException when asked to, and is logged otherwise.
    /// </summary>
    public static void ResourceLoaded(UnityEngine.Object resource, string path, bool throwExceptionIfNotFound)
    {
        if (resource != null)
        {
            return;
        }

        string message = string.Format("The resource '{0}' is not found.", path);
        if (throwExceptionIfNotFound)
        {
            throw new FileNotFoundException(message, path);
        }

        Logger.LogWarning(message, "RESOURCES");
    }
}
