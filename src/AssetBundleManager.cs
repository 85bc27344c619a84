/*
 * A lazily created singleton that builds scene objects from data. Dogs are built from models
 * already loaded into loadedObjectRefs; items come from a Resources prefab, or are an empty object
 * when no prefab exists. Both are parented under GameScene's containers, so GameScene.instance
 * must exist before either method is called.
 */
using System.Collections.Generic;
using UnityEngine;
using data;
using util;

public class AssetBundleManager
{
    private static AssetBundleManager instance;

    public Dictionary<string, GameObject> loadedObjectRefs = new Dictionary<string, GameObject>();

    private AssetBundleManager() { }

    public static AssetBundleManager GetInstance()
    {
        if (instance == null)
        {
            instance = new AssetBundleManager();
        }
        return instance;
    }

    public static void ClearInstance()
    {
        instance = null;
    }

    public GameObject createDog(BirdData birdData)
    {
        GameObject dog = new GameObject("Dog_" + birdData.userBirdId);
        dog.transform.parent = GameScene.instance.dogsContainer;
        dog.transform.localPosition = new Vector3(birdData.x, 0f, birdData.z);
        // The dictionary lookup throws if this bundle's model has not been loaded into
        // loadedObjectRefs yet.
        GameObject model = Object.Instantiate(loadedObjectRefs[Util.getBundleKey("dog", birdData.bundleName)]);
        model.name = birdData.bundleName;
        model.transform.parent = dog.transform;
        model.transform.localPosition = Vector3.zero;
        // The agent and the AI sit on the outer dog object, while the model is a child at that
        // object's origin, so the model moves with the agent.
        NavMeshAgent agent = dog.AddComponent<NavMeshAgent>();
        DogAI dogAI = dog.AddComponent<DogAI>();
        dogAI.agent = agent;
        dogAI.dogData = birdData;
        dog.AddComponent<CurrencyCollector>();
        // Each built dog is also registered in DataManager's birdObjects list.
        DataManager.GetInstanse().birdObjects.Add(dog);
        return dog;
    }

    public GameObject createItem(ItemData itemData)
    {
        // An item type with a view (Resources/Items/<type>) is built from it: its animator, named places and seats.
        GameObject prefab = (GameObject)Resources.Load("Items/" + itemData.type);
        GameObject item = prefab != null ? Object.Instantiate(prefab) : new GameObject(itemData.name);
        item.name = itemData.name;
        // A prefab that already has a BoxCollider keeps its own; every other item gets a default
        // one.
        if (item.GetComponent<BoxCollider>() == null)
        {
            item.AddComponent<BoxCollider>();
        }
        item.transform.parent = GameScene.instance.itemsContainer;
        item.transform.localPosition = new Vector3(itemData.x, itemData.y, itemData.z);
        // Only the yaw comes from the data; the item is never tilted.
        item.transform.localRotation = Quaternion.Euler(0f, itemData.rotateY, 0f);
        return item;
    }
}
