using System;
using UnityEngine;

namespace TFrame {
    /// <summary>
    /// Debug log utility class.
    /// 
    /// Call <!--{{#crossLink "THLog/CreateLog"}}{{/crossLink}}-->
    /// to create a debug log instance and output log methods with <![CDATA[logTag]]> prefix.
    /// 
    /// The output level is controlled by <!--{{#crossLink "THLog/EnabledLogLevel:property"}}{{/crossLink}}-->;
    /// <b>LogLevel.OFF</b> turns all output off.
    /// 
    /// @for TFrame.Core
    /// @module TFrame
    /// @main TFrame.Core
    /// 
    /// @class THLog
    /// @namespace TFrame
    /// @static
    /// </summary>
    public class THLog {

        /// <summary>
        /// Log level enum.
        /// 
        /// @property LogLevel
        /// @type TFrame.THLog.LogLevel
        /// @for TFrame.THLog
        /// @namespace TFrame.THLog
        /// @static
        /// </summary>
        public enum LogLevel {

            /// <summary>
            /// Max log level.
            /// 
            /// @property VERBOSE
            /// @type TFrame.THLog.LogLevel
            /// @static
            /// </summary>
            VERBOSE,
            /// <summary>
            /// Debug log level.
            /// 
            /// @property DEBUG
            /// @type TFrame.THLog.LogLevel
            /// @static
            /// </summary>
            DEBUG,
            /// <summary>
            /// Information log level.
            /// 
            /// @property INFO
            /// @type TFrame.THLog.LogLevel
            /// @static
            /// </summary>
            INFO,
            /// <summary>
            /// Warning log level.
            /// 
            /// @property WARNING
            /// @type TFrame.THLog.LogLevel
            /// @default
            /// @static
            /// </summary>
            WARNING,
            /// <summary>
            /// Error log level, it only outputs error log messages.
            /// 
            /// @property ERROR
            /// @type TFrame.THLog.LogLevel
            /// @static
            /// </summary>
            ERROR,
            /// <summary>
            /// Turn off debug log, no message will be logged.
            /// 
            /// @property OFF
            /// @type TFrame.THLog.LogLevel
            /// @static
            /// </summary>
            OFF
        }
        private static readonly String LEVEL_TAG_VERBOSE = "VERB";
        private static readonly String LEVEL_TAG_DEBUG = "DEBU";
        private static readonly String LEVEL_TAG_INFO = "INFO";
        private static readonly String LEVEL_TAG_WARNING = "WARN";
        private static readonly String LEVEL_TAG_ERROR = "ERRO";

        /// <summary>
        /// Thresholds rise with severity; a message prints only when its level's threshold is at
        /// least the current threshold.
        /// </summary>
        private static readonly int LEVEL_THRESHOLD_VERBOSE = 1;
        private static readonly int LEVEL_THRESHOLD_DEBUG = 2;
        private static readonly int LEVEL_THRESHOLD_INFO = 3;
        private static readonly int LEVEL_THRESHOLD_WARNING = 4;
        private static readonly int LEVEL_THRESHOLD_ERROR = 5;
        private static readonly int LEVEL_THRESHOLD_OFF = 6;

        /// <summary>
        /// The two statics must stay in step; both start at WARNING so the default needs no
        /// ApplyLogLevel call.
        /// </summary>
        private static LogLevel sEnabledLogLevel = LogLevel.WARNING;
        private static int sLogLevelThreshold = LEVEL_THRESHOLD_WARNING;

        private string mLogTag;

        private THLog(string logTag) {
            mLogTag = logTag;
        }

        /// <summary>
        /// Sets the enabled log level dynamically.
        /// See <!--{{#crossLink "THLog/CreateLog"}}{{/crossLink}}-->.
        /// 
        /// @property EnabledLogLevel
        /// @type TFrame.THLog.LogLevel
        /// @static
        /// </summary>
        public static LogLevel EnabledLogLevel {
            get {
                return sEnabledLogLevel;
            }
            set {
                // Setting the same level again is skipped, so the threshold is recomputed only on
                // a real change.
                if (sEnabledLogLevel == value) {
                    return;
                }
                sEnabledLogLevel = value;
                ApplyLogLevel();
            }
        }

        /// <summary>
        /// Create a log instance with a <b>logTag</b> parameter.
        /// The logTag parameter will be taken the prefix of all logged messages.
        /// 
        /// There are six log levels, <![CDATA[VERBOSE, DEBUG, INFO, WARNING, ERROR, ]]> and <![CDATA[OFF]]>.
        /// The level is WARNING by default; call
        /// <!--{{#crossLink "THLog/EnabledLogLevel:property"}}{{/crossLink}}-->
        /// to change it.
        /// </summary>
        /// <param name="logTag"></param>
        /// @method CreateLog
        /// @return {TFrame.THLog} debug log instance
        /// @static
        public static THLog CreateLog(string logTag) {
            return new THLog(logTag);
        }

        /// <summary>
        /// Example: level "WARN", tag "ScoreModel", msg "x" gives "[WARN], ScoreModel, x".
        /// </summary>
        private static string FormatMsg(string logLevel, string logTag, string msg) {
            return String.Format("[{0}], {1}, {2}", logLevel, logTag, msg);
        }

        /// <summary>
        /// Maps the enum to its numeric threshold; any value outside the six names leaves the old
        /// threshold in place.
        /// </summary>
        private static void ApplyLogLevel() {
            if (sEnabledLogLevel == LogLevel.VERBOSE) {
                sLogLevelThreshold = LEVEL_THRESHOLD_VERBOSE;
            } else if (sEnabledLogLevel == LogLevel.DEBUG) {
                sLogLevelThreshold = LEVEL_THRESHOLD_DEBUG;
            } else if (sEnabledLogLevel == LogLevel.INFO) {
                sLogLevelThreshold = LEVEL_THRESHOLD_INFO;
            } else if (sEnabledLogLevel == LogLevel.WARNING) {
                sLogLevelThreshold = LEVEL_THRESHOLD_WARNING;
            } else if (sEnabledLogLevel == LogLevel.ERROR) {
                sLogLevelThreshold = LEVEL_THRESHOLD_ERROR;
            } else if (sEnabledLogLevel == LogLevel.OFF) {
                sLogLevelThreshold = LEVEL_THRESHOLD_OFF;
            }
        }

        /// <summary>
        /// Log verbose message method.
        /// 
        /// @method V
        /// @param {String} msg message
        /// </summary>
        public void V(string msg) {
            // With the default WARNING threshold of 4, verbose (1), debug (2) and info (3) return
            // here while warning and error print.
            if (sLogLevelThreshold > LEVEL_THRESHOLD_VERBOSE) {
                return;
            }
            Debug.Log(FormatMsg(LEVEL_TAG_VERBOSE, mLogTag, msg));
        }

        /// <summary>
        /// Log debug message method.
        /// 
        /// @method D
        /// @param {String} msg message
        /// </summary>
        public void D(string msg) {
            if (sLogLevelThreshold > LEVEL_THRESHOLD_DEBUG) {
                return;
            }
            Debug.Log(FormatMsg(LEVEL_TAG_DEBUG, mLogTag, msg));
        }

        /// <summary>
        /// Log information message method.
        /// 
        /// @method I
        /// @param {String} msg message
        /// </summary>
        public void I(string msg) {
            if (sLogLevelThreshold > LEVEL_THRESHOLD_INFO) {
                return;
            }
            Debug.Log(FormatMsg(LEVEL_TAG_INFO, mLogTag, msg));
        }

        /// <summary>
        /// Log warning message method.
        /// 
        /// @method W
        /// @param {String} msg message
        /// </summary>
        public void W(string msg) {
            if (sLogLevelThreshold > LEVEL_THRESHOLD_WARNING) {
                return;
            }
            Debug.LogWarning(FormatMsg(LEVEL_TAG_WARNING, mLogTag, msg));
        }

        /// <summary>
        /// Log error message method.
        /// 
        /// @method E
        /// @param {String} msg message
        /// </summary>
        public void E(string msg) {
            // Error is skipped only when the level is OFF, whose threshold 6 is the one value
            // above 5.
            if (sLogLevelThreshold > LEVEL_THRESHOLD_ERROR) {
                return;
            }
            Debug.LogError(FormatMsg(LEVEL_TAG_ERROR, mLogTag, msg));
        }
    }
}
