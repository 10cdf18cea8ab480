// Stand-in for the game's server: what a route handler answers.
using System;
using Dranera.Troopers.Communication;

namespace GameServer
{
    /// <summary>
    /// A success answer: the ResponseOk envelope (with or without content, typed as the client
    /// reads it), or a bare object for the one route the client reads unwrapped.
    /// </summary>
    internal sealed class Reply
    {
        private Reply(object content, Type declaredType, bool isWrapped)
        {
            Content = content;
            DeclaredType = declaredType;
            IsWrapped = isWrapped;
        }

        public object Content { get; private set; }

        public Type DeclaredType { get; private set; }

        public bool IsWrapped { get; private set; }

        /// <summary>
        /// T is the type the client's operation names in ResponseOk&lt;T&gt;, so a subclass in the
        /// content carries its $type.
        /// </summary>
        public static Reply Ok<T>(T content)
        {
            return new Reply(new ResponseOk<T>(content), typeof(ResponseOk<T>), true);
        }

        public static Reply Empty()
        {
            return new Reply(new ResponseOk(), typeof(ResponseOk), true);
        }

        public static Reply Unwrapped(object content)
        {
            return new Reply(content, content.GetType(), false);
        }
    }
}
