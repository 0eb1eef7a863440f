/*
 * iOS platform stub: construction and Toast both do nothing.
 */
using System;
using UnityEngine;

namespace TFrame {
    class IOsPlatform : IPlatform {
        public IOsPlatform() {
        }

        public void Toast(String msg) {
        }
    }
}
