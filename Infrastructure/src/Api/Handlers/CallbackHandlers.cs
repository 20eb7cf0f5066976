/*
 * Collects the callbacks that ExecuteRequest invokes for success, connection, server and internal
 * errors. Each On method adds to its delegate with += and returns this, so calls chain, and
 * several registrations for one outcome all run in the order they were added. The fields are
 * public, so plain assignment instead replaces every handler already added. A handler left null
 * makes ExecuteRequest fall back to its own default behaviour.
 */
using System;

namespace Infrastructure.Api.Handlers
{
    public class CallbackHandlers<TResponse, TError>
        where TError : Exception
    {
        public Action ConnectionErrorAction;

        public Action<TResponse> CompleteAction;

        public Action<TError> ServerErrorAction;

        public Action<TError> InternalErrorAction;

        public Action<Action> TokenExpiredAction;

        public CallbackHandlers<TResponse, TError> OnComplete(Action<TResponse> onComplete)
        {
            CompleteAction += onComplete;

            return this;
        }

        public CallbackHandlers<TResponse, TError> OnConnectionError(Action onConnectionError)
        {
            ConnectionErrorAction += onConnectionError;

            return this;
        }

        public CallbackHandlers<TResponse, TError> OnServerError(Action<TError> onError)
        {
            ServerErrorAction += onError;

            return this;
        }

        public CallbackHandlers<TResponse, TError> OnInternalError(Action<TError> onInternalError)
        {
            InternalErrorAction += onInternalError;

            return this;
        }

        public CallbackHandlers<TResponse, TError> OnTokenExpired(Action<Action> onTokenExpired)
        {
            TokenExpiredAction += onTokenExpired;

            return this;
        }
    }
}
