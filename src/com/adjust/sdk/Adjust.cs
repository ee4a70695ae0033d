/*
 * Defines environment options and log levels numbered one (Verbose) through six (Assert).
 */
using UnityEngine;

namespace com.adjust.sdk {
    public enum AdjustEnvironment {
        Sandbox,
        Production,
    };

    public enum AdjustLogLevel {
        Verbose = 1,
        Debug = 2,
        Info = 3,
        Warn = 4,
        Error = 5,
        Assert = 6,
    };
}
