using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// The game's prefabs, each kind in its own Resources folder.
    /// </summary>
    public static class OGResources
    {
        public static readonly Folder Cars = new Folder("Cars");
        public static readonly Folder Locations = new Folder("Locations");

        public class Folder
        {
            private readonly string path;

            public Folder(string path)
            {
                this.path = path;
            }

            public GameObject[] GetAll()
            {
                return Resources.LoadAll<GameObject>(path);
            }

            /// <summary>
            /// Null for an unknown or unset name.
            /// </summary>
            public GameObject Load(string name)
            {
                return name == null ? null : Resources.Load<GameObject>(path + "/" + name);
            }
        }
    }
}
