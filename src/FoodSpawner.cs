/*
 * Keeps one dish waiting at each counter slot of a restaurant. Each slot has a cooldown and an
 * occupied flag. FixedUpdate spawns into a free slot once its cooldown has run out. The slot then
 * stays blocked until a "CollectedFood" event for this restaurant and slot clears the flag.
 * Nothing spawns while the restaurant ID is still negative.
 */
using System.Collections.Generic;
using Pool;
using UnityEngine;
public class FoodSpawner : BaseView
{

    public Transform[] foodSpawnPoint;
    public Transform[] foodTakingPoint;
    public string[] foodNames;

    public int RestaurantID { get => restaurantID; set => restaurantID = value; }

    private int restaurantID = -1;

    /// <summary>
    /// One entry per slot, so only dish indices 0 and 1 are handled; foodSpawnPoint and foodNames
    /// need at least that many entries.
    /// </summary>
    List<float> spawnCool = new List<float>() { 0, 0 };
    List<bool> spawnSwitch = new List<bool>() { false, false };
    void FixedUpdate()
    {
        // The default of -1 keeps the spawner idle until Restaurant.Start assigns an ID.
        if (RestaurantID < 0)
        {
            return;
        }
        for (int f = 0; f < spawnCool.Count; f++)
        {
            spawnCool[f] -= Time.deltaTime;
        }
        for (int f = 0; f < spawnSwitch.Count; f++)
        {
            if (!spawnSwitch[f] && spawnCool[f] <= 0)
            {
                SpawnFood(f);
            }
        }
    }
    public void SpawnFood(int foodIndex)
    {
        // Prevents a second dish from appearing on an occupied slot.
        if (spawnSwitch[foodIndex]) return;

        // The one-second cooldown starts at spawn, so a picked-up slot refills no sooner than one
        // second after its previous dish appeared.
        spawnCool[foodIndex] = 1;
        spawnSwitch[foodIndex] = true;

        var item = ObjectPoolManager.Instance.Spawn(
            new SpawnParam(){
                    id = GroupID.Food,
                    name = foodNames[foodIndex],
                    parent = transform
            }
        ).GetComponent<Food>();
        item.transform.position = foodSpawnPoint[foodIndex].position;
        item.transform.rotation = transform.rotation;
        item.foodIndex = foodIndex;
        item.restaurantID = RestaurantID;
        item.gameObject.SetActive(true);
    }
    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        Singleton<CustomEvent>.Instance.On("CollectedFood", OnCollectedFood);
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
        Singleton<CustomEvent>.Instance?.Off("CollectedFood", OnCollectedFood);
    }
    void OnCollectedFood(object[] args = null)
    {
        // Events from other restaurants are ignored; args[1] is the slot's dish index.
        if ((int)args[0] == RestaurantID)
        {
            spawnSwitch[(int)args[1]] = false;
        }
    }
}
