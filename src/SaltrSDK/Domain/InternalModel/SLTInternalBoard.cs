/*
 * Abstract base for boards read from level data, holding a token, checkpoints keyed by string and
 * property objects grouped by string key.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel
{
    public abstract class SLTInternalBoard
    {
        protected SLTInternalBoard ()
        {
        }

        public string Token {
            get;
            set;
        }

        public Dictionary<string, SLTCheckpoint> Checkpoints {
            get;
            set;
        }

        public Dictionary<string, Dictionary<string, object>> PropertyObjects {
            get;
            set;
        }
    }
}
