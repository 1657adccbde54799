/*
 * Carries a success flag and an optional message, both of which can be changed after construction.
 */
namespace EvroLio.Utils
{
    
    public class BoolResult
    {
        private bool ok;
        private string message;
        
        public bool OK
        {
            get
            {
                return ok;
            }
            set
            {
                ok = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        /// <summary>
        /// Every constructor chains down to the two-argument one, and omitted values default to
        /// false and null, so a result built from a message alone counts as a failure.
        /// </summary>
        public BoolResult() : this(false)
        {
        }

        public BoolResult(bool ok) : this(ok, null)
        {
        }

        public BoolResult(string message) : this(false, message)
        {
        }

        public BoolResult(bool ok, string message)
        {
            this.ok = ok;
            this.message = message;
        }
    }
}
