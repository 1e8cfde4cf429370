namespace IPortView
{
    /**
     * Listener that is told when a BaseAsyncTask has finished its work.
     *
     * @see BaseAsyncTask
     */
    public interface IOnAsyncTaskCompleteListener
    {
        void OnTaskComplete(BaseAsyncTask request);
    }
}
