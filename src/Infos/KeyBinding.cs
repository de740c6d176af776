/*
 * KeyCombo is a serializable list of Unity KeyCode values, and KeyBinding is a serializable list
 * of KeyCombo lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Offworld.GameCore
{
#region KeyCombo
    [Serializable]
    public class KeyCombo : List<KeyCode>
    {
        public KeyCombo() : base() { }
        /// <summary>
        /// The List constructor copies the given keys into the new combo.
        /// </summary>
        public KeyCombo(IEnumerable<KeyCode> collection) : base(collection) { }
    }
#endregion
#region KeyBinding
    [Serializable]
    public class KeyBinding : List<KeyCombo>
    {
        public KeyBinding() : base() { }
        /// <summary>
        /// The List constructor copies the given combos into the new binding.
        /// </summary>
        public KeyBinding(IEnumerable<KeyCombo> collection) : base(collection) { }
    }
#endregion
}
