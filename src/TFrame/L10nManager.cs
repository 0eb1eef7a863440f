/*
 * Holds the game's texts as two key-to-text tables with the same keys, one English and one
 * Chinese. The single instance starts on the English table, SetLanguage switches the table, and
 * GetString reads the key from whichever table is current and fills any {0} placeholders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TFrame {
    /// <summary>
    /// The game's texts in English and Chinese; English until App picks the system language.
    /// </summary>
    public class L10nManager {

        private static readonly Dictionary<string, string> sEnglish = new Dictionary<string, string> {
            { "start_title", "Two Eggs, Four Lanes" },
            { "start_button", "Start" },
            { "text_score", "Score: {0}" },
            { "text_best_score", "Best: {0}" },
            { "text_show_video", "Watch a video for one more life ({0})" },
            { "text_show_return_home", "Home" },
            { "text_show_again", "Play again" },
            { "text_share", "Share" },
            { "text_continue_game", "Continue" },
            { "text_link", "Keep two eggs safe from the falling blocks!" },
            { "text_createChooser_title", "Share your score" },
            { "text_createChooserMain_title", "Share the game" },
            { "toast_new_test_score", "New best score!" },
            { "text_teach_press", "Hold both buttons to move the eggs out of the way" },
            { "text_teach_release", "Let go to move the eggs back" },
        };

        private static readonly Dictionary<string, string> sChinese = new Dictionary<string, string> {
            { "start_title", "两个鸡蛋，四条跑道" },
            { "start_button", "开始" },
            { "text_score", "得分：{0}" },
            { "text_best_score", "最高分：{0}" },
            { "text_show_video", "看视频，再来一条命（{0}）" },
            { "text_show_return_home", "首页" },
            { "text_show_again", "再玩一次" },
            { "text_share", "分享" },
            { "text_continue_game", "继续" },
            { "text_link", "保护两个鸡蛋，躲开落下的路障！" },
            { "text_createChooser_title", "分享你的得分" },
            { "text_createChooserMain_title", "分享游戏" },
            { "toast_new_test_score", "新的最高分！" },
            { "text_teach_press", "按住两个按钮，把鸡蛋移开" },
            { "text_teach_release", "松开按钮，让鸡蛋回来" },
        };

        private static readonly L10nManager sInstance = new L10nManager();

        /// <summary>
        /// Swapped wholesale by SetLanguage; both tables are static and read-only, so switching
        /// only changes which reference this field holds.
        /// </summary>
        private Dictionary<string, string> mStrings = sEnglish;

        private L10nManager() {
        }

        public static L10nManager Instance {
            get {
                return sInstance;
            }
        }

        internal void SetLanguage(SystemLanguage language) {
            // Only these three Chinese values pick the Chinese table; every other language,
            // Japanese for one, falls back to English.
            bool chinese = language == SystemLanguage.Chinese
                || language == SystemLanguage.ChineseSimplified
                || language == SystemLanguage.ChineseTraditional;
            mStrings = chinese ? sChinese : sEnglish;
        }

        /// <summary>
        /// The text of the key, formatted with args when any are given.
        /// </summary>
        public String GetString(String key, params object[] args) {
            // A key missing from the current table throws KeyNotFoundException from the dictionary
            // indexer, so a new key must go into both tables.
            String text = mStrings[key];
            // With no arguments the text comes back untouched, braces and all; with arguments
            // String.Format fills them, so GetString("text_score", 12) gives "Score: 12" in
            // English.
            return args.Length == 0 ? text : String.Format(text, args);
        }
    }
}
