// Scene "Select".
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static void Select()
        {
        }
    }
}
