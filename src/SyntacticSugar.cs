/*
 * Collects small helpers that run an action with its exceptions logged, or run an action on the
 * application's UI dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace PPTService
{
    /// <summary>
    /// 语法糖（Syntactic sugar）通常指通过添加某个语法成份，使计算机程序员更容易阅读和使用的方法。
    /// </summary>
    public static class SyntacticSugar
    {
        /// <summary>
        /// Each exception from tryAction is written to the log as its full ToString and is not
        /// rethrown; finallyAction runs afterwards either way, and an exception from it is not
        /// caught.
        /// </summary>
        public static void TryCatchAction(Action tryAction, Action finallyAction = null)
        {
            try
            {
                tryAction();
            }
            catch (Exception exception)
            {
                Log.WriteError(exception.ToString());
            }
            finally
            {
                finallyAction?.Invoke();
            }
        }

        public static void CurrentDispatcherInvoke(Action action)
        {
            // Blocks until the dispatcher has run the action.
            Application.Current.Dispatcher.Invoke(() => { action(); });
        }

        public static void CurrentDispatcherBeginInvoke(Action action)
        {
            // Queues the action at normal priority and returns at once.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { action(); }));
        }

        public static void CurrentDispatcherBeginInvoke(DispatcherPriority dispatcherPriority, Action action)
        {
            Application.Current.Dispatcher.BeginInvoke(dispatcherPriority, new Action(() => { action(); }));
        }
    }
}
