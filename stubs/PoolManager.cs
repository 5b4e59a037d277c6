// Stand-in for PoolManager (PathologicalGames): named pools that hand out despawned instances again.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {

	public static class PoolManager {
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour {
		public string poolName;
		Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

		void Awake() {
			PoolManager.Pools[poolName] = this;
		}

		/// <summary>Reuses a despawned instance of the prefab, or makes one, and sends it OnSpawned.</summary>
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
			Transform instance = null;
			foreach(KeyValuePair<Transform, Transform> p in prefabOf) {
				if(p.Value == prefab && !p.Key.gameObject.activeSelf) instance = p.Key;
			}
			if(instance == null) {
				instance = (Transform)Instantiate(prefab, pos, rot);
				prefabOf[instance] = prefab;
			}
			instance.position = pos;
			instance.gameObject.SetActive(true);
			instance.gameObject.SendMessage("OnSpawned");
			return instance;
		}

		public void Despawn(Transform instance) {
			instance.gameObject.SetActive(false);
		}
	}
}
