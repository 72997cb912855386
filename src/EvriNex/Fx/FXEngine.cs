/*
 * Loads FX atlas bundles and builds a material for each atlas. Init creates the dictionaries and
 * gets the managers, so it has to run before OnDataLoaded. OnDataLoaded queues a bundle load for
 * each FX atlas entry, keyed by the entry's material name. It then adds AssignMaterials to the
 * QueueManager. That step copies the matching material from the FxMaterialsHolder prefab and gives
 * the copy the bundle's texture. GetMaterial serves those copies by name.
 */
using System.Collections.Generic;
using System.Linq;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using EvriNex.Content;
using UnityEngine;

namespace EvriNex.FX
{
		public class FXEngine : Singleton
	{		
		FilesManager filesManager_;
		PrefabsManager prefabsManager_;
		
		Dictionary<string, FileHolder> atlases_;
		Dictionary<string, Material> materials_;
		
		public FXEngine ()
		{
		}
		
		public override void Init ()
		{
			atlases_ = new Dictionary<string, FileHolder> ();
			materials_ = new Dictionary<string, Material> ();
			SingletonManager.Get (out filesManager_);
			SingletonManager.Get (out prefabsManager_);		
		}
		
		public override void OnDataLoaded ()
		{
			QueueManager queueManager = SingletonManager.Get<QueueManager> ();
			
			foreach (KeyValuePair<int, FxAtlasesEntries> pair in GameEngineContentMap.FxAtlases) {
				FxAtlasesEntries entry = pair.Value;
				
				string fullPath = entry.GetFullBundlePath ();
				// The returned holder is kept so that AssignMaterials can read its loaded bundle
				// later; a repeated material_name makes Dictionary.Add throw.
				FileHolder file = filesManager_.AddLoadBundleTask (fullPath, null, true, true);
				
				atlases_.Add (entry.material_name, file);									
			}	
			
			// This step is queued rather than called here because it reads loadedAssetBundle from
			// each holder, so the bundles must be loaded by the time it runs.
			queueManager.AddTask (AssignMaterials);
		}
		
		void AssignMaterials ()
		{
			GameObject holder = prefabsManager_.GetPrefab ("FxMaterialsHolder");
			
			Material[] materials = holder.GetComponent<Renderer>().sharedMaterials;
			
			foreach (KeyValuePair<string, FileHolder> pair in atlases_) {
				// First throws if the holder prefab has no material with this atlas's name.
				Material material = materials.First (m => m.name == pair.Key);
				
				// Copying the material leaves the prefab's shared material unchanged when the
				// texture is set on the copy.
				Material instanceMat = new Material (material);
				instanceMat.mainTexture = (Texture)pair.Value.loadedAssetBundle.LoadAsset<Texture2D> (pair.Key);
				
				materials_.Add (pair.Key, instanceMat);
			}												
		}
		
		/// <summary>
		/// Returns null for an unknown name, and for every name until AssignMaterials has run.
		/// </summary>
		public Material GetMaterial (string name) 
		{
			if (materials_.ContainsKey (name)) {
				return materials_ [name];
			}
			
			return null;
		}						
	}
}
