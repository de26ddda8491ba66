using System;
using System.Threading.Tasks;

namespace WeltaVik.Common.Helpers
{
    public static class TaskHelper
    {
        /// <summary>
        /// Runs the function without waiting for it; a failure in it is dropped so it cannot end
        /// the program.
        /// </summary>
        public static void ExecuteAsync(Func<Task> function)
        {
            Task.Run(async () =>
            {
                try
                {
                    await function();
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
