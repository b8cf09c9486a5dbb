/*
 * Runs a task per item while keeping at most a given number of them running at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SyvoLia.Baseclasses.Util
{
    public static class TaskUtil
    {
        /// <summary>
        /// Creates one task per item, in item order, starting the next only when fewer than limit
        /// are still running. The results come back in item order; a faulted task faults the
        /// returned task once all have finished.
        /// </summary>
        public static async Task<List<TResult>> RunLimitedNumberAtATime<T, TResult>(int limit, IEnumerable<T> items, Func<T, Task<TResult>> createTask)
        {
            if (limit < 1)
                limit = 1;

            var all = new List<Task<TResult>>();
            var running = new List<Task<TResult>>();
            foreach (var item in items)
            {
                if (running.Count >= limit)
                {
                    running.Remove(await Task.WhenAny(running).ConfigureAwait(false));
                }
                var task = createTask(item);
                all.Add(task);
                running.Add(task);
            }
            return (await Task.WhenAll(all).ConfigureAwait(false)).ToList();
        }
    }
}
