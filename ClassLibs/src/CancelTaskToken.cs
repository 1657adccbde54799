/*
 * Holds one replaceable CancellationTokenSource so running work can be cancelled and a fresh token
 * handed out for the next run. The constructor calls Create. Cancel puts a new source in place
 * before cancelling the old one, and CancelReturn and CancelCreate build on Cancel. Every method
 * that changes the source swallows its exceptions.
 */
namespace ClassLibs.ClassLib
{
    public class CancelTaskToken
    {
        private CancellationTokenSource Source;

        public CancelTaskToken()
        {
            Create();
        }

        #region 參數

        public CancellationToken Token
        {
            get
            {
                // CancellationToken.None is returned when no source exists; that token can never
                // be cancelled.
                if (Source == null)
                    return CancellationToken.None;

                return Source.Token;
            }
        }

        public CancellationTokenSource GetSource
        {
            get
            {
                return Source;
            }
        }

        #endregion

        #region "方法"

        /// <summary>
        /// 會清除舊的資料
        /// </summary>
        public void Create()
        {
            try
            {
                Source?.Dispose();
                Source = new CancellationTokenSource();
            }
            catch
            {

            }
        }

        public void Cancel()
        {
            try
            {
                if (Source == null)
					return;

                // If the source was already cancelled through GetSource, nothing is replaced and
                // the cancelled source stays in place.
                if (!Source.IsCancellationRequested)
                {
                    // The new source is installed before the old one is cancelled, so callbacks
                    // that read Token again get the fresh, uncancelled token.
                    CancellationTokenSource t = Interlocked.Exchange(ref Source, new CancellationTokenSource());
                    t.Cancel();
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// 取消原令牌後, 傳出新的物件
        /// </summary>
        /// <returns></returns>
        public CancellationTokenSource CancelReturn()
        {
            try
            {
                Cancel();

                // After Cancel this is the newly installed source, not the cancelled one.
                return Source;
            }
            catch
            {
                return null;
            }
        }

        public void CancelCreate()
        {
            try
            {
                Cancel();
                // Create disposes the source that Cancel just installed and puts another in its
                // place.
                Create();
            }
            catch
            {

            }
        }

        public void Dispose()
        {
            try
            {
                Source?.Dispose();
            }
            catch
            {

            }
        }
        #endregion

    }
}
