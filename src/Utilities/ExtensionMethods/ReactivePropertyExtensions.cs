using System;
using System.Collections.Generic;
using UniRx;

namespace Skyless.Assets.Code.Skyless.Utilities.ExtensionMethods
{
    /// <summary>
    /// Runs actions when a flag is set true or false from now on; the value it holds when bound
    /// does not count.
    /// </summary>
    public static class ReactivePropertyExtensions
    {
        public static void BindTriggers(this ReactiveProperty<bool> flag, Action whenTrue, Action whenFalse)
        {
            BindTriggersReturnDisposables(flag, whenTrue, whenFalse);
        }

        public static IEnumerable<IDisposable> BindTriggersReturnDisposables(this ReactiveProperty<bool> flag, Action whenTrue, Action whenFalse)
        {
            return new[] { OnChange(flag, true, whenTrue), OnChange(flag, false, whenFalse) };
        }

        /// <summary>
        /// The action runs the first time the flag is set true, then the binding ends.
        /// </summary>
        public static void BindSingleTrigger(this ReactiveProperty<bool> flag, Action whenTrue)
        {
            IDisposable binding = null;
            var fired = false;
            binding = OnChange(flag, true, () =>
            {
                fired = true;
                binding?.Dispose();
                whenTrue();
            });
            if (fired)
                binding.Dispose();
        }

        private static IDisposable OnChange(ReactiveProperty<bool> flag, bool value, Action action)
        {
            var current = true;
            var binding = flag.Subscribe(x =>
            {
                if (!current && x == value)
                    action();
            });
            current = false;
            return binding;
        }
    }
}
