/*
 * Helpers that copy a list under its SyncRoot lock and then work on the copy, so the per-item work
 * runs without holding the lock. SafeEnumerate runs an action over a typed snapshot of a binding
 * list from a start index and counts the calls. AddRange copies a plain list, adds its non-null
 * items to a binding list, reports progress and honours cancellation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;


namespace Quarizo
{
    public class BindingListUtils
    {
        public static int SafeEnumerate<Titem>(IBindingList bl, Action<Titem> action)
        {
            // Starts at index 0 and rethrows any failure.
            return SafeEnumerate<Titem>(bl, action, 0, true);
        }

        public static int SafeEnumerate<Titem>(IBindingList bl, Action<Titem> action, int startIndex, bool throwOnException)
        {
            try
            {
                if (startIndex < 0)
                    throw new ArgumentException("startIndex must be 0 or greater");

                // Take a snapshot
                Titem[] arr = null;

                lock (bl.SyncRoot)
                {
                    // A startIndex above Count makes arrSize negative, so allocating arr throws;
                    // for example, Count 3 and startIndex 5 give -2. A startIndex equal to Count
                    // gives an empty snapshot and a return of 0.
                    int arrSize = bl.Count - startIndex;
                    Titem[] all = new Titem[bl.Count];
                    bl.CopyTo(all, 0);
                    arr = new Titem[arrSize];
                    Array.Copy(all, startIndex, arr, 0, arrSize);
                }

                int count = 0;

                // The action runs after the lock is released, so it can change the binding list
                // without affecting the snapshot. Items already handled stay handled if a later
                // call throws.
                foreach (Titem item in arr)
                {
                    action(item);
                    count++;
                }

                arr = null;
                return count;
            }
            catch (Exception)
            {
                // Any failure, including one thrown by the action, returns -1 when
                // throwOnException is false, so -1 does not distinguish a bad startIndex from a
                // mid-run error.
                if (throwOnException == false)
                    return -1;
                else
                    throw;
            }
        }

        /// <summary>
        /// Batch-adds resources to container.
        /// </summary>
        /// <param name="list">An enumerable list that returns actual Resource objects.</param>
        /// <returns></returns>
        public static int AddRange(IBindingList bindingList, IList list)
        {
            return AddRange(bindingList, list, null);
        }

        /// <summary>
        /// Batch-adds resources to container.
        /// </summary>
        /// <param name="list">An enumerable list that returns actual Resource objects.</param>
        /// <returns></returns>
        public static int AddRange(IBindingList bindingList, IList list, Action<ProgressEventArgs> onPercentProgressChanged)
        {
            int count = -1;
            object[] resourceArray;

            // Take snapshot
            lock (list.SyncRoot)
            {
                count = list.Count;
                resourceArray = new object[count];
                list.CopyTo(resourceArray, 0);
            }

            ProgressEventArgs progressEventArgs = null;

            if (onPercentProgressChanged != null)
            {
                progressEventArgs = new ProgressEventArgs();
                progressEventArgs.Progress = new ProgressInfo();
                progressEventArgs.Progress.ExpectedCount = resourceArray.Length;
            }

            // Starting at -1 means the first item always raises the callback, as long as
            // GetPercentComplete does not return -1.
            int progress = -1;

            for (int i = 0; i < resourceArray.Length; i++)
            {
                object item = resourceArray[i];

                // Null items are skipped but still count toward the returned total, which is the
                // snapshot size rather than the number of items added.
                if (item != null)
                    bindingList.Add(item);

                // Throttle the rate of delegate invocation => 1 time per percentage change
                if (onPercentProgressChanged != null)
                {
                    progressEventArgs.Progress.CurrentCount = i;
                    int newProgress = progressEventArgs.Progress.GetPercentComplete();

                    if (newProgress != progress)
                    {
                        progress = newProgress;
                        onPercentProgressChanged(progressEventArgs);                
                    }

                    // Cancellation is checked after each item. Items added before it stay in the
                    // binding list, and -1 is returned.
                    if (progressEventArgs.Cancel)
                        return -1;
                }
            }

            return count;
        }
         
    }
}
