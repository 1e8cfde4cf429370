using System.Threading.Tasks;

namespace IPortView
{
    /**
     * Base class for running the request on a worker thread.
     * 
     * Is triggers the OnCompleteListener when the work is done.
     *
     */
    public class BaseAsyncTask
    {
        protected IOnAsyncTaskCompleteListener onCompleteListener;

        protected virtual void Run()
        {
        
        }

        public void TriggerOnCompleteListener()
        {
            if (onCompleteListener != null)
            {
                onCompleteListener.OnTaskComplete(this);
            }
        }


        public void Execute()
        {
            // Run executes on a thread-pool thread, so subclasses must not touch controls inside
            // Run.
            Task task = Task.Factory.StartNew(() => { Run(); });
            // The continuation runs on the context captured here, so the listener is called there
            // even when Run threw.
            task.ContinueWith(t => { TriggerOnCompleteListener(); }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public BaseAsyncTask(IOnAsyncTaskCompleteListener onCompleteListener)
        {
            this.onCompleteListener = onCompleteListener;
        }

    }
}
