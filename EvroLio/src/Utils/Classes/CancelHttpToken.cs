/*
 * Wraps a replaceable CancellationTokenSource so callers can cancel pending work and then start
 * again with a fresh token. Create disposes any existing source before making a new one. Cancel
 * signals the current source, and CancelCreate runs Cancel then Create, so holders of the old
 * Token see cancellation before it is replaced. Create, Cancel, CancelCreate and Dispose swallow
 * any exception.
 */
namespace EvroLio.Utils.Classes
{
    public class CancelHttpToken
    {
        private CancellationTokenSource Source;
        #region --- 令牌，用來辨識是否中止 ---
        /// <summary>
        /// 令牌，用來辨識是否中止
        /// </summary>
        public CancellationToken Token
        {
            get
            {
                // Before the first Create there is no source, so Token is CancellationToken.None,
                // which never cancels.
                if (this.Source == null)
                {
                    return CancellationToken.None;
                }
                return this.Source.Token;
            }
        }
        #endregion

        #region --- 產生令牌物件 ---
        /// <summary>
        /// 產生令牌物件
        /// </summary>
        public void Create()
        {
            try
            {
                Source?.Dispose();
                this.Source = new CancellationTokenSource();
            }
            catch
            {

            }
        }
        #endregion --- 產生令牌物件 ---

        #region --- 取消執行緒工作 ---
        /// <summary>
        /// 取消執行緒工作
        /// </summary>
        public void Cancel()
        {
            try
            {
                if (this.Source == null)
                {
                    return;
                }
                // The check skips a second Cancel on a source that is already cancelled, so
                // repeated calls are harmless.
                if (!this.Source.IsCancellationRequested)
                {
                    // With false, every registered callback runs even if one throws; the
                    // aggregated exception is swallowed by the catch below.
                    this.Source.Cancel(false);
                }
            }
            catch
            {

            }
        }
        public void CancelCreate()
        {
            try
            {
                // Cancel must come first: Create disposes the old source, after which it could no
                // longer be signalled.
                this.Cancel();
                this.Create();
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
