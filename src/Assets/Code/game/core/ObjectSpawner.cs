/*
 * Static helpers that clone a template GameObject at a position with no rotation and give it a
 * name, or that destroy a GameObject.
 */
using UnityEngine;

namespace Assets.Code.game.core {
    public class ObjectSpawner : MonoBehaviour {

        public static GameObject InstantiateGameObject(GameObject template, Vector3 position, string name) {
            GameObject instance = Instantiate(template, position, Quaternion.identity) as GameObject;
            instance.name = name;
            return instance;
        }

        public static void DestroyGameObject(GameObject go) {
            Destroy(go);
        }

    }
}
