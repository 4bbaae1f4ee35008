/*
 * Serves Unity assets by string key. A catalogue of ids, paths and categories is read once from
 * the Binary/Resources XML, and loaded objects are cached in a second table. GetResource loads
 * synchronously on first use, while the coroutine loads asynchronously and reports completion
 * through one static flag that every async load shares. The binary helpers decode a key's
 * TextAsset bytes into an image and replace the cached TextAsset with the resulting Sprite or
 * Texture2D.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Linq;
using System.IO;

public static class ResourceManager {
    /// <summary>
    /// Category holds the parent element's name, which GetKeys filters on.
    /// </summary>
    private class ResourceInfo {
        public string Id { get; private set; }
        public string Path { get; private set; }
        public string Category { get; private set; }
        public ResourceType ResourceType { get; private set;}

        /// <summary>
        /// When id or path is missing, the entry keeps a null Id and is left out of the table.
        /// </summary>
        public ResourceInfo(XElement resourceInfo) {
            XAttribute idAttribute = resourceInfo.Attribute("id");
            XAttribute pathAttribute = resourceInfo.Attribute("path");
            if ( idAttribute == null || pathAttribute == null ) {
                Debug.LogWarning( "Parsing resource info error! Cant fined attribute!" );
                return;
            }

            Id = idAttribute.Value;
            Path = pathAttribute.Value;
            if ( resourceInfo.Parent != null ) {
                Category = resourceInfo.Parent.Name.ToString();
            }
        }
    }

    /// <summary>
    /// _resourcesHashtable maps each id to its ResourceInfo, and Resources maps each id to the
    /// loaded object. Because that field shadows UnityEngine.Resources, engine calls are written
    /// out in full.
    /// </summary>
    private static Hashtable _resourcesHashtable;
    private static readonly Hashtable Resources;
    static bool _isResourceEndedAsyncLoad;

    static ResourceManager() {
        _resourcesHashtable = new Hashtable();
		Resources = new Hashtable();
        _isResourceEndedAsyncLoad = false;
        GetResourcesList();
    }

    /// <summary>
    /// An uncatalogued key logs and returns null. The first call caches whatever Load returns, null
    /// included, so a failed load is not retried until DeleteCachedResource. The cast throws if the
    /// key was cached as another type.
    /// </summary>
    public static T GetResource<T>(string key) where T : UnityEngine.Object {
        if ( !_resourcesHashtable.Contains( key ) ) {
            Assert.Log( "Attempt to access a nonexistent key" + key );
            return null;
        }

		if ( !Resources.ContainsKey( key ) ) {
            ResourceInfo resourceInfo = (ResourceInfo) _resourcesHashtable[key];
            Resources.Add( key, UnityEngine.Resources.Load<T>( resourceInfo.Path ) );
        }

		return (T)Resources[key];
    }

    /// <summary>
    /// Clears the shared flag on entry and sets it on every exit, including for unknown or already
    /// cached keys. A type mismatch stores null, because the asset is read with as T.
    /// </summary>
    public static IEnumerator GetResourceCorotine<T>(string key) where T : UnityEngine.Object {
        _isResourceEndedAsyncLoad = false;
        if (!_resourcesHashtable.Contains(key)) {
            _isResourceEndedAsyncLoad = true;
            Assert.Log("Attempt to access a nonexistent key" + key);
            yield break;
        }

        if (Resources.ContainsKey(key))	{
            _isResourceEndedAsyncLoad = true;
            yield break;
        }

        ResourceInfo resourceInfo = (ResourceInfo)_resourcesHashtable[key];

        ResourceRequest request = UnityEngine.Resources.LoadAsync<T>(resourceInfo.Path);
        while ( !request.isDone ) {
            yield return request;
        }
        Resources[key] = request.asset as T;
        _isResourceEndedAsyncLoad = true;
    }

    /// <summary>
    /// A cached object that is not a TextAsset is returned as a Sprite. LoadImage resizes the 16x16
    /// placeholder to the image's own size, e.g. 256x128, so the rect spans the whole image and the
    /// pivot sits at its centre.
    /// </summary>
    public static Sprite GetResourceFromBinary(string key, float pixelPerUnit = 1f) {
        if (Resources.Contains(key) && !(Resources[key] is TextAsset)) {
            return (Sprite)Resources[key];
        }
        
        TextAsset textAsset = GetResource<TextAsset>(key);
        if (textAsset == null) {
            return null;
        }
        
        Texture2D texture2D = new Texture2D(16, 16, TextureFormat.RGB24, false);
        texture2D.LoadImage(textAsset.bytes);

        Sprite result = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f), pixelPerUnit);
        Resources[key] = result;
        return result;
    }

    public static IEnumerator GetResourceFromBinaryCorotine(string key, Action<Sprite> callback ,float pixelPerUnit = 1f)
    {
        // An earlier load of this key that is still decoding its TextAsset is waited for.
        while (Resources[key] is TextAsset) {
            yield return 0;
        }
        if (Resources.Contains(key)) {
            callback.SafeInvoke((Sprite)Resources[key]);
            yield break;
        }
        yield return new WaitForSeconds(0.15f);
        // Runs the async load on GameManager until the shared flag reports done. If another async
        // load clears the flag meanwhile, this loop runs again.
        while (!_isResourceEndedAsyncLoad) {
            yield return SingletonGameObject<GameManager>.Instance.StartCoroutine(GetResourceCorotine<TextAsset>(key));
        }
        _isResourceEndedAsyncLoad = false;
        TextAsset textAsset = GetResource<TextAsset>(key);
        if (textAsset == null) {
            callback.SafeInvoke(null);
            yield break;
        }
        // The frame yields around decoding spread the work over several frames.
        yield return 0;
        Texture2D texture2D = new Texture2D(16, 16, TextureFormat.RGB24, false);

        texture2D.LoadImage(textAsset.bytes);
        yield return 0;
        Sprite result = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f), pixelPerUnit);
        // Replacing the TextAsset with the Sprite ends the wait loop of any other coroutine
        // waiting on this key.
        Resources[key] = result;
        callback.SafeInvoke(result);
        yield break;
    }

	/// <summary>
	/// Follows the same flow as the Sprite coroutine, but caches and returns the Texture2D instead.
	/// </summary>
	public static IEnumerator GetTextureFromBinaryCorotine(string key, Action<Texture2D> callback )
	{
		while (Resources[key] is TextAsset) {
			yield return 0;
		}
		if (Resources.Contains(key)) {
            Debug.Log("key = " + key);
            Debug.Log("Resources[key] = " + Resources[key]);
            // as Texture2D gives null for a cached Sprite, so ?? falls back to that Sprite's
            // texture.
            callback.SafeInvoke(Resources[key] as Texture2D ?? ((Sprite)Resources[key]).texture);
			yield break;
		}
		yield return new WaitForSeconds(0.15f);
		while (!_isResourceEndedAsyncLoad) {
			yield return SingletonGameObject<GameManager>.Instance.StartCoroutine(GetResourceCorotine<TextAsset>(key));
		}
		_isResourceEndedAsyncLoad = false;
		TextAsset textAsset = GetResource<TextAsset>(key);
		if (textAsset == null) {
			callback.SafeInvoke(null);
			yield break;
		}
		yield return 0;
		Texture2D texture2D = new Texture2D(16, 16, TextureFormat.RGB24, false);

		texture2D.LoadImage(textAsset.bytes);
        yield return 0;
        Resources[key] = texture2D;
		callback.SafeInvoke(texture2D);
	}
        
    /// <summary>
    /// Rebuilds the catalogue from the asset's string form; a document without a root leaves the
    /// catalogue empty. Resource elements are read at any depth, so nesting them under category
    /// elements sets their Category.
    /// </summary>
    private static void GetResourcesList() {
        _resourcesHashtable = new Hashtable();
        XDocument xmlResources = XDocument.Parse(UnityEngine.Resources.Load("Binary/Resources").ToString());

        if (CheckIsXmlDataIncorrect(xmlResources)) {
            return;
        }

        if ( xmlResources.Root != null ) {
            var resources = xmlResources.Root.Descendants("Resource");

            FillResourcesDataHashTable(resources);
        }
    }
        
    private static bool CheckIsXmlDataIncorrect(XDocument xmlResources) {
        return xmlResources.Root == null;
    }

    private static void FillResourcesDataHashTable(IEnumerable<XElement> xmlResources) {

        // Of duplicate ids the last one is kept.
        var resourcesData = xmlResources.Select(resource => new ResourceInfo(resource));

        foreach ( var resourceData in resourcesData ) {
            if ( resourceData.Id != null ) {
                _resourcesHashtable[resourceData.Id] = resourceData;
            }
        }
    }

    /// <summary>
    /// Returns ids whose parent element name equals category, in the Hashtable's undefined order.
    /// An unknown category gives an empty list.
    /// </summary>
    public static List<String> GetKeys(string category) {
        return _resourcesHashtable.Keys.Cast<string>().Where((key) => (((ResourceInfo)_resourcesHashtable[key]).Category == category)).ToList();
    }

    /// <summary>
    /// Drops only the loaded object. The key stays catalogued, so the next GetResource loads it
    /// again.
    /// </summary>
    public static void DeleteCachedResource(string key) {
		Resources.Remove( key );
	}
}
