// Stand-in for the Unity engine: Android's Java bridge (absent on a desktop), Analytics (sends nothing),
// the social-platform user interfaces and the Assertions namespace.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A Java class on Android; a desktop has no Java bridge, so it cannot be made.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }

    /// <summary>A Java object on Android; a desktop has no Java bridge, so none can be made or called.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw Unavailable(className);
        }

        public void Call(string methodName, params object[] args)
        {
            throw Unavailable(methodName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw Unavailable(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            throw Unavailable(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw Unavailable(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            throw Unavailable(fieldName);
        }

        public IntPtr GetRawObject()
        {
            throw Unavailable("GetRawObject");
        }

        public void Dispose()
        {
        }

        internal static UnityException Unavailable(string what)
        {
            return new UnityException(what + ": the Java bridge exists only on Android.");
        }
    }

    /// <summary>Helpers of the Java bridge (absent on a desktop).</summary>
    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
        {
            throw AndroidJavaObject.Unavailable("AndroidJNIHelper.ConvertFromJNIArray");
        }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>The outcome of an analytics call.</summary>
    public enum AnalyticsResult
    {
        Ok = 0,
        NotInitialized = 1,
        AnalyticsDisabled = 2
    }

    /// <summary>Unity Analytics: disabled; nothing is sent.</summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return AnalyticsResult.AnalyticsDisabled;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>A user of a social platform.</summary>
    public interface IUserProfile
    {
        string userName { get; }

        string id { get; }
    }

    /// <summary>The signed-in user of a social platform.</summary>
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>Unity's assertions; the client imports the namespace and calls none of them.</summary>
    public static class Assert
    {
    }
}
