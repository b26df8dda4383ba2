/*
 * Defines a helper class whose initializer and constructors are empty, and an attribute whose
 * constructor calls that initializer. Every method is marked NoInlining, so each call stays a real
 * call.
 */
using System;
using System.Runtime.CompilerServices;

namespace RuntimeSupport
{
    internal class RuntimeHelper
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeHelper()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static RuntimeHelper()
        {
        }
    }
}

namespace System.Runtime.CompilerServices
{
    public sealed class SuppressIldasmAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SuppressIldasmAttribute() => RuntimeSupport.RuntimeHelper.Initialize();

        /// <summary>
        /// Each returns a fixed constant, and NoInlining stops a call from being replaced by that
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReturnTrue() => true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReturnFalse() => false;
    }
}
