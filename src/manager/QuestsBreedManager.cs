/*
 * Runs breeding for the quest story flow through one lazily created shared instance. The player
 * picks two birds in the quest dialog, and each pick updates their summed training points, the
 * predicted child gene and the roulette tile. InitBreeding checks the first nest entry's cooldown
 * and state, then makes sure both birds exist as scene objects in the first cage. It does this by
 * downloading asset bundles, or by first loading that cage from the server and polling cageInited
 * on a short timer. A manager timer counts down nest cooldowns on each tick and, once
 * breedingIsStarted is set and both firstDog and secondDog exist, sends the birds to the nest.
 * StartBreed and BreedHandle fill the nest; speed-up and claim reuse the cage switch, and
 * SpinCarousel rolls the reward rarity and creature.
 */
using loader;
using manager;
using util;
using data;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace manager
{
    public class QuestsBreedManager
    {
        /// <summary>
        /// Shared instance; ClearInstance drops it so the next GetInstance builds a fresh one with
        /// a new manager timer.
        /// </summary>
        private static QuestsBreedManager instance;
        /// <summary>
        /// Sum of the selected birds' training points as last computed by CalculateBreedingPoint;
        /// read by the roulette tile lookup and the dialog's points label.
        /// </summary>
        public int trainPoint;
        /// <summary>
        /// Short poll timer created for each cage switch; TimerComplete unregisters it once the
        /// first cage reports it is initialised, and each new switch replaces the reference.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Counts selected birds that are not yet in the first cage; it is raised for each missing
        /// bird and lowered by SwitchDogCageHandle, which switches cage when it reaches zero.
        /// </summary>
        private int changedCageParrot = 0;
        /// <summary>
        /// Chooses TimerComplete's follow-up after the cage switch: SpeedUp when set by
        /// SwitchCageForClaimBreed, otherwise BirdDownloadSuccess. It is reset as soon as it is
        /// read.
        /// </summary>
        private bool claimBreedFromOtherCage = false;
        /// <summary>
        /// Gains one entry per AddPetMultipleCage call, and that call returns this same list each
        /// time.
        /// </summary>
        private IList petsJson = new ArrayList();
        private Timer managerTimer;
        /// <summary>
        /// Nest item data keyed by string; cooldowns are decremented once per manager tick, and
        /// InitBreeding only inspects the first entry.
        /// </summary>
        public Dictionary<string, ItemData> nestsDatas = new Dictionary<string, ItemData>();
        /// <summary>
        /// Birds picked for breeding; most methods index [0] and [1] directly, so they expect
        /// exactly two entries once breeding is under way.
        /// </summary>
        public List<BirdData> breedSelectedDogs = new List<BirdData>();
        /// <summary>
        /// Maps a bird id to the cage id it should return to; BackToOldCage prefers this over the
        /// bird's own oldCageId and removes the entry afterwards.
        /// </summary>
        private Dictionary<string, int> bufferOldCageIds = new Dictionary<string, int>();

        /// <summary>
        /// Callback run after a bird's scene object has been created, whether its bundle was
        /// already loaded or had to be downloaded.
        /// </summary>
        public delegate void BirdResourcesDownloadCompleted(BirdData birdData);

        /// <summary>
        /// GameScene.instance must already exist, because the manager timer is registered with it
        /// here; each completion of that timer runs ManagerTimerComplete.
        /// </summary>
        private QuestsBreedManager()
        {
            managerTimer = new Timer(1f, true, true);
            managerTimer.completeTimerHandler += ManagerTimerComplete;
            GameScene.instance.AddUpdateable(managerTimer);
        }

        /// <summary>
        /// The nest that breeding targets; InitBreeding, StartBreed's handler and the speed-up
        /// paths read it directly, so it must be set first.
        /// </summary>
        public Nest nest { get; set; }
        /// <summary>
        /// Scene objects for breedSelectedDogs[0] and [1], filled by InitBreeding, AddPetByData,
        /// BirdDownloadSuccess or SetBreedSelectedDogs.
        /// </summary>
        public GameObject firstDog { get; set; }
        public GameObject secondDog { get; set; }
        /// <summary>
        /// Set by InitBreeding and read by ManagerTimerComplete, which starts the walk to the nest
        /// once both bird objects exist; DogsReadyToBreed and BreedHandle reset it.
        /// </summary>
        public bool breedingIsStarted { get; set; }

        public static QuestsBreedManager GetInstance()
        {
            if (instance == null)
            {
                instance = new QuestsBreedManager();
            }
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        /// <summary>
        /// Poll handler for the short timer. It does nothing until DataManager reports cageInited,
        /// then clears that flag so a later switch waits for a fresh load, and runs the follow-up
        /// on the main thread.
        /// </summary>
        public void TimerComplete()
        {
            if (DataManager.GetInstanse().cageInited)
            {
                DataManager.GetInstanse().cageInited = false;
                if (!claimBreedFromOtherCage)
                {
                    GameScene.instance.RunOnMainThread(delegate ()
                    {
                        BirdDownloadSuccess();
                    });
                }
                else
                {
                    claimBreedFromOtherCage = false;
                    GameScene.instance.RunOnMainThread(delegate ()
                    {
                        SpeedUp();
                    });
                }
                // The timer is removed only after the cage is ready, so until then it keeps
                // calling this handler.
                GameScene.instance.RemoveUpdateable(timer);
            }
        }

        /// <summary>
        /// Starts breeding with the two selected birds. The loop breaks after its first entry, so
        /// only the first nest's cooldown is checked, and with no nests nothing happens. A nest
        /// still on cooldown, a full nest, or a selection other than two birds only shows a toast.
        /// </summary>
        public void InitBreeding()
        {
            foreach (KeyValuePair<string, ItemData> item in nestsDatas)
            {
                if (item.Value.remainingCoolDownTime <= 0)
                {
                    if (GetInstance().nest.nestState == Nest.FULL_NEST || GetInstance().nest.nestState == Nest.FULL_NEST_BASKET)
                    {
                        Util.ShowToastMassage(StringsConstants.nestIsFull, Color.white, UtilConstants.TOAST_TIME);
                        return;
                    }
                    if (breedSelectedDogs.Count == 2)
                    {
                        GameModeManager.instance.SetBreedMode();
                        LoadImagesForCarousel();
                        breedingIsStarted = true;
                        // When the player is already in the first cage, missing birds are
                        // downloaded in place; otherwise the first cage is loaded from the server
                        // and BirdDownloadSuccess runs once TimerComplete sees it ready.
                        if (DataManager.GetInstanse().GetUserCurCage().userCageId.Equals(DataManager.GetInstanse().userData.cages[0].userCageId))
                        {
                            firstDog = GameScene.instance.getBirdById(breedSelectedDogs[0].userBirdId);
                            secondDog = GameScene.instance.getBirdById(breedSelectedDogs[1].userBirdId);
                            // Both missing checks run before either download, because
                            // DownloadPetResource can create the object at once when the bundle is
                            // already loaded.
                            changedCageParrot = 0;
                            if (firstDog == null)
                            {
                                changedCageParrot++;
                            }
                            if (secondDog == null)
                            {
                                changedCageParrot++;
                            }
                            if (firstDog == null)
                            {
                                DownloadPetResource(breedSelectedDogs[0], PetAdded);
                            }
                            if (secondDog == null)
                            {
                                DownloadPetResource(breedSelectedDogs[1], PetAdded);
                            }
                        }
                        else
                        {
                            // The poll timer is registered before SwitchCage sends its request, so
                            // TimerComplete can notice when the first cage finishes loading.
                            timer = new Timer(0.3f, true, true);
                            timer.completeTimerHandler += TimerComplete;
                            GameScene.instance.AddUpdateable(timer);
                            changedCageParrot = 0;
                            SwitchCage();
                        }
                    }
                    else
                    {
                        Util.ShowToastMassage(StringsConstants.selectBirdsToBreed, Color.white, UtilConstants.TOAST_TIME);
                    }
                }
                else
                {
                    Util.ShowToastMassage(StringsConstants.breeding_is_blocked, Color.white, UtilConstants.TOAST_TIME);
                }
                break;
            }
        }

        /// <summary>
        /// Creates the bird's scene object through AddPetByData. This happens at once when its
        /// "dog" bundle key is in loadedObjectRefs, otherwise after DataLoader finishes the
        /// download; onComplete then runs with the same data, and a null onComplete is skipped.
        /// </summary>
        public void DownloadPetResource(object data, BirdResourcesDownloadCompleted onComplete)
        {
            BirdData birdData = (BirdData)data;
            string bundleKey = Util.getBundleKey("dog", birdData.bundleName);
            if (AssetBundleManager.GetInstance().loadedObjectRefs.ContainsKey(bundleKey))
            {
                AddPetByData(birdData);
                if (onComplete != null)
                {
                    onComplete.Invoke(birdData);
                }
            }
            else
            {
                try
                {

                    DataLoader.getInstance().DownloadBirdAssetBundle(birdData, delegate ()
                    {
                        AddPetByData(birdData);
                        if (onComplete != null)
                        {
                            onComplete.Invoke(birdData);
                        }
                    }
                    );
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        /// <summary>
        /// Builds a scene object for a bird and stores it in firstDog or secondDog by matching its
        /// userBirdId against the two selected birds. It expects breedSelectedDogs to hold two
        /// entries, and an object matching neither is created but not stored. Eggs get an empty
        /// GameObject carrying an Egg component instead of a bundle model.
        /// </summary>
        public void AddPetByData(object data)
        {
            BirdData birdData = (BirdData)data;
            GameObject dog = null;
            birdData.CalculateTrainPoint();

            // Is Dog or Egg
            if (birdData.age != BirdData.egg)
            {
                dog = AssetBundleManager.GetInstance().createDog(birdData);
                dog.SetActive(true);
            }
            else
            {
                dog = new GameObject();
                dog.AddComponent<Egg>().dogData = birdData;
            }

            if (breedSelectedDogs[0].userBirdId.Equals(birdData.userBirdId))
            {
                firstDog = dog;
            }
            if (breedSelectedDogs[1].userBirdId.Equals(birdData.userBirdId))
            {
                secondDog = dog;
            }
        }

        /// <summary>
        /// Appends one move record (bird id, target cage id, old cage id) to petsJson and returns
        /// that same list, so repeated calls build one growing batch.
        /// </summary>
        private IList AddPetMultipleCage(string petId, string cageId, int oldCageId)
        {
            IDictionary petJson = new Hashtable();
            petJson.Add("user_parrot_id", petId);
            petJson.Add("user_cage_id", cageId);
            petJson.Add("old_cage_id", oldCageId);
            petsJson.Add(petJson);
            return petsJson;
        }

        /// <summary>
        /// Handles a response listing moved bird ids under user_parrot_ids, on the main thread. In
        /// the first cage, each bird's data is removed and re-added to the scene with a resource
        /// download. From another cage, each bird's data moves to cage index 0 and the counter
        /// drops, switching to the first cage when it reaches zero.
        /// </summary>
        private void SwitchDogCageHandle(object jsonObject)
        {
            GameScene.instance.RunOnMainThread(delegate ()
            {
                IDictionary response = (IDictionary)jsonObject;
                IList<object> userIds = (List<object>)response["user_parrot_ids"];
                BirdData birdData = null;
                if (DataManager.GetInstanse().GetUserCurCage().userCageId.Equals(DataManager.GetInstanse().userData.cages[0].userCageId))
                {
                    for (int i = 0; i < userIds.Count; i++)
                    {
                        birdData = DataManager.GetInstanse().RemoveDogByUserDogId(userIds[i].ToString());
                        GameScene.instance.AddBirdByDataWithResourceDownload(birdData, PetAdded);
                    }
                }
                else
                {
                    for (int i = 0; i < userIds.Count; i++)
                    {
                        changedCageParrot--;
                        birdData = DataManager.GetInstanse().RemoveDogByUserDogId(userIds[i].ToString());
                        DataManager.GetInstanse().AddDogDataByCageIndex(birdData, 0);
                        if (changedCageParrot == 0)
                        {
                            SwitchCage();
                        }
                    }
                }
            });
        }
        /// <summary>
        /// Loads the first cage for a speed-up or claim made from another cage. Setting
        /// claimBreedFromOtherCage makes TimerComplete call SpeedUp instead of BirdDownloadSuccess,
        /// and cageInited is cleared before the request so the poll waits for this load.
        /// </summary>
        public void SwitchCageForClaimBreed()
        {
            try
            {
                claimBreedFromOtherCage = true;
                DataManager.GetInstanse().cageInited = false;
                DialogManager.GetInstance().ShowLoadingBlackScreen();
                GameScene.instance.cageSetUserCageId = DataManager.GetInstanse().userData.cages[0].userCageId;
                HttpClientManager.getInstance().SetSyncUserCageId(DataManager.GetInstanse().userData.cages[0].userCageId);
                HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
                request.onSuccess += SwitchCageForClaimBreedSuccess;
                HttpClientManager.getInstance().getCageInfo(request);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
        /// <summary>
        /// Unlike the SwitchCage path, where the caller registers the poll timer before the
        /// request, this path registers it when the cage info arrives, then hands the response to
        /// the scene.
        /// </summary>
        public void SwitchCageForClaimBreedSuccess(object jsonObject)
        {
            timer = new Timer(0.3f, true, true);
            timer.completeTimerHandler += TimerComplete;
            GameScene.instance.AddUpdateable(timer);
            GameScene.instance.getCageInfoSuccess(jsonObject);
        }
        /// <summary>
        /// Requests the first cage's info and lets the scene apply it; the caller must already have
        /// registered the poll timer that waits for cageInited.
        /// </summary>
        public void SwitchCage()
        {
            try
            {
                DataManager.GetInstanse().cageInited = false;
                DialogManager.GetInstance().ShowLoadingBlackScreen();
                GameScene.instance.cageSetUserCageId = DataManager.GetInstanse().userData.cages[0].userCageId;
                HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
                request.onSuccess += GetCageInfoSuccess;
                HttpClientManager.getInstance().SetSyncUserCageId(DataManager.GetInstanse().userData.cages[0].userCageId);
                HttpClientManager.getInstance().getCageInfo(request);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        public void GetCageInfoSuccess(object jsonObject)
        {
            GameScene.instance.getCageInfoSuccess(jsonObject);
        }

        /// <summary>
        /// Completion callback for bird downloads; its body is empty, so the object created by
        /// AddPetByData is the only effect.
        /// </summary>
        public void PetAdded(BirdData dogData)
        {
        }

        /// <summary>
        /// Runs once the first cage is loaded. Each selected bird already in cage 0 has its scene
        /// object fetched and activated; a missing one raises the counter and is downloaded, which
        /// sets firstDog or secondDog through AddPetByData. ManagerTimerComplete then starts the
        /// walk once both are set.
        /// </summary>
        public void BirdDownloadSuccess()
        {
            GameModeManager.instance.SetBreedMode();
            if (!DataManager.GetInstanse().CheckCageContainsDog(breedSelectedDogs[0].userBirdId, 0))
            {
                changedCageParrot++;
                DownloadPetResource(breedSelectedDogs[0], PetAdded);
            }
            else
            {
                firstDog = GameScene.instance.getBirdById(breedSelectedDogs[0].userBirdId);
                firstDog.SetActive(true);
            }
            if (!DataManager.GetInstanse().CheckCageContainsDog(breedSelectedDogs[1].userBirdId, 0))
            {
                changedCageParrot++;
                DownloadPetResource(breedSelectedDogs[1], PetAdded);
            }
            else
            {
                secondDog = GameScene.instance.getBirdById(breedSelectedDogs[1].userBirdId);
                secondDog.SetActive(true);
            }

        }

        /// <summary>
        /// Sends both birds to the nest. The flag is cleared first so the per-tick check fires only
        /// once per InitBreeding, and nothing else happens if either object is null. If either
        /// bird's AI refuses the breed interruption, the game returns to interaction mode, the
        /// nest's cantMoveFlag is set and a toast is shown.
        /// </summary>
        private void DogsReadyToBreed(GameObject firstDog, GameObject secondDog)
        {
            breedingIsStarted = false;
            if (firstDog != null && secondDog != null)
            {
                if (firstDog.GetComponent<DogAI>().CanInterrupt(firstDog.GetComponent<DogAI>().GetInterruptionByType<BreedInterruption>(), -1) && secondDog.GetComponent<DogAI>().CanInterrupt(secondDog.GetComponent<DogAI>().GetInterruptionByType<BreedInterruption>(), -1))
                {
                    // Birds that collect currency claim it and are blocked before they are taken
                    // into the nest.
                    if (firstDog.GetComponent<CurrencyCollector>() != null)
                    {
                        firstDog.GetComponent<CurrencyCollector>().ClaimAndBlock();
                    }
                    if (secondDog.GetComponent<CurrencyCollector>() != null)
                    {
                        secondDog.GetComponent<CurrencyCollector>().ClaimAndBlock();
                    }
                    nest.InitDogs(firstDog.GetComponent<DogAI>(), secondDog.GetComponent<DogAI>());


                    Transform first, second;
                    // Each bird gets its own spot when the nest defines both position transforms;
                    // otherwise both walk to the nest's own transform.
                    if (nest.firstPosTransform != null && nest.secondPosTransform != null)
                    {
                        first = nest.firstPosTransform;
                        second = nest.secondPosTransform;
                    }
                    else
                    {
                        first = second = nest.transform;
                    }
                    firstDog.GetComponent<DogAI>().Interrupt(
                        firstDog.GetComponent<DogAI>().GetInterruptionByType<BreedInterruption>(),
                        new ActionParameters().Append(ActionParametersKeys.targetTransform, first)
                    );
                    secondDog.GetComponent<DogAI>().Interrupt(
                        secondDog.GetComponent<DogAI>().GetInterruptionByType<BreedInterruption>(),
                        new ActionParameters().Append(ActionParametersKeys.targetTransform, second)
                    );
                }
                else
                {
                    GameModeManager.instance.SetInteractionMode();
                    GetInstance().nest.cantMoveFlag = true;
                    Util.ShowToastMassage(StringsConstants.nestBlocked, Color.white, UtilConstants.TOAST_TIME);
                }
            }
        }

        /// <summary>
        /// Sends the breed request for the two selected birds with a random gender and a matching
        /// random name. Integer Random.Range excludes its upper bound, so male + 1 lets both female
        /// and male come up. BreedHandle runs on success, while the goal updates are sent right
        /// away without waiting for the response.
        /// </summary>
        public void StartBreed()
        {
            HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
            request.onSuccess += BreedHandle;
            int birdGender = UnityEngine.Random.Range(BirdData.female, BirdData.male + 1);
            string userBirdName;
            if (birdGender == BirdData.male)
            {
                userBirdName = Util.GetRandomMaleName();
            }
            else
            {
                userBirdName = Util.GetRandomFemaleName();
            }
            int youngNumber = 0;
            HttpClientManager.getInstance().BreedBirds(breedSelectedDogs[0].userBirdId, breedSelectedDogs[1].userBirdId, userBirdName, birdGender.ToString(), youngNumber, request);
            GoalManager.getInstance().HandleGoal(22, 0);
            GoalManager.getInstance().HandleGoal(6, 0, int.Parse(breedSelectedDogs[0].specie), string.Empty);
            GoalManager.getInstance().HandleGoal(46, 0, breedSelectedDogs[0].geneId, breedSelectedDogs[1].geneId.ToString());
        }

        /// <summary>
        /// Applies a successful breed on the main thread. Breeding time is the sum of both parents'
        /// breedPeriod, so 30 and 45 give 75, and it is written to the selected data and to the
        /// nest's bird data when present. The nest then becomes FULL_NEST, interaction mode returns
        /// and the cage is synced.
        /// </summary>
        private void BreedHandle(object jsonObject)
        {
            GameScene.instance.RunOnMainThread(delegate ()
            {
                if (InputController.instance.isTutorialMode)
                {
                    EventManager.TriggerEvent(TutorialManager.BREED_STARTED);
                    EventManager.TriggerEvent(TutorialManager.DOGS_BREED);
                    PreferenceManager.getInstance().SetTutorialFirstBreed(true);
                }
                int breedingTime = breedSelectedDogs[0].breedPeriod + breedSelectedDogs[1].breedPeriod;
                breedSelectedDogs[0].breedTime = breedingTime;
                breedSelectedDogs[1].breedTime = breedingTime;
                if (nest.firstDog != null)
                {
                    nest.firstDog.dogData.breedTime = breedingTime;
                }
                if (nest.secondDog != null)
                {
                    nest.secondDog.dogData.breedTime = breedingTime;
                }
                string childGeneId = Util.GetChildGeneIdByParentsGenes(breedSelectedDogs[0].geneId, breedSelectedDogs[1].geneId);
                //Analytic
                AnalyticsManager.instance.LogCreaturesBreedEvent(breedSelectedDogs[0], breedSelectedDogs[1], nest.itemData.itemId, childGeneId);
                nest.ChangeState(Nest.FULL_NEST, true);
                GameModeManager.instance.SetInteractionMode();
                breedingIsStarted = false;
                GameScene.instance.petStatsUpdater();
                GameScene.instance.callSyncCage();
            });
        }

        /// <summary>
        /// Adds a bird to the selection and refreshes the dialog's points; the child gene and
        /// roulette tile text appear only once the count reaches two.
        /// </summary>
        public void AddToBreedSelectedDogs(BirdData dogData, QuestStoryItem questStoryItem)
        {
            breedSelectedDogs.Add(dogData);
            GameScene.instance.questStoryDialog.SelectDogForBreed(dogData, questStoryItem);
            CalculateBreedingPoint();
            GameScene.instance.questStoryDialog.SetBreedPointsText(trainPoint);

            if (breedSelectedDogs.Count == 2)
            {
                SetChildGeneAndRouletteTile();
            }
        }

        /// <summary>
        /// Empties the dialog slot showing this bird, checking the left slot before the right, then
        /// drops the bird from the selection and recomputes the points.
        /// </summary>
        public void RemoveBreedSelectedDogs(BirdData dogData)
        {
            if (GameScene.instance.questStoryDialog.selectedBreedLeft.dogData != null && GameScene.instance.questStoryDialog.selectedBreedLeft.dogData.Equals(dogData))
            {
                GameScene.instance.questStoryDialog.selectedBreedLeft.InitBreedEmptyView();
                GameScene.instance.questStoryDialog.breedFirstGeneImage.spriteName = string.Empty;
            }
            else if (GameScene.instance.questStoryDialog.selectedBreedRight.dogData != null && GameScene.instance.questStoryDialog.selectedBreedRight.dogData.Equals(dogData))
            {
                GameScene.instance.questStoryDialog.selectedBreedRight.InitBreedEmptyView();
                GameScene.instance.questStoryDialog.breedSecondGeneImage.spriteName = string.Empty;
            }
            breedSelectedDogs.Remove(dogData);
            CalculateBreedingPoint();
            GameScene.instance.questStoryDialog.ResetBreedInfo();
            GameScene.instance.questStoryDialog.SetBreedPointsText(trainPoint);
        }

        /// <summary>
        /// Recomputes trainPoint as the sum of the selected birds' training points, each cast to
        /// int before adding; fractional values 12.7 and 8.4 give 12 + 8 = 20. An empty selection
        /// gives 0.
        /// </summary>
        public int CalculateBreedingPoint()
        {
            trainPoint = 0;
            for (int i = 0; i < breedSelectedDogs.Count; i++)
            {
                trainPoint += (int)breedSelectedDogs[i].trainPoint;
            }

            return trainPoint;
        }

        /// <summary>
        /// Builds the label "tile name: gene name" from the roulette tile reached by trainPoint and
        /// the parents' child gene, and shows it; needs two selected birds. When a higher tile
        /// exists, the dialog also shows the points still needed: a next tile at 50 with trainPoint
        /// 20 shows 30 followed by MORE_FOR and that tile's name. On the last tile, that text and
        /// the result container are left unchanged.
        /// </summary>
        public string SetChildGeneAndRouletteTile()
        {
            string message = string.Empty;
            List<RouletteData> tiles = DataManager.GetInstanse().userData.configData.rouletteDataList;
            int rouletteTileIndex = Util.GetRouletteTireIndexByPoints(trainPoint);
            message += tiles[rouletteTileIndex].name;
            int childGene = int.Parse(Util.GetChildGeneIdByParentsGenes(breedSelectedDogs[0].geneId, breedSelectedDogs[1].geneId));
            message += ": " + DataManager.GetInstanse().userData.configData.geneIdNames[childGene];
            GameScene.instance.questStoryDialog.SetBreedGeneTextAndImage(message, childGene);
            if (rouletteTileIndex < tiles.Count - 1)
            {
                string nextRouletteTileMessage = (tiles[rouletteTileIndex + 1].point - trainPoint) + StringsConstants.MORE_FOR + tiles[rouletteTileIndex + 1].name;
                GameScene.instance.questStoryDialog.SetBreedMoreText(nextRouletteTileMessage);
                GameScene.instance.questStoryDialog.breedresultContainer.gameObject.SetActive(true);
            }

            return message;
        }

        /// <summary>
        /// The feather cost comes from the first nest bird's breedTime. With enough feathers the
        /// speed-up runs directly in the first cage, or after SwitchCageForClaimBreed has loaded
        /// it; otherwise the buy-feather dialog opens.
        /// </summary>
        public void SpeedUpBreedClick()
        {
            int speedUpFeather = Util.CalculateSpeedUpFeatherBasedOnRemainingTime(nest.firstDogData.breedTime);
            if (DataManager.GetInstanse().userData.feather >= speedUpFeather)
            {
                if (DataManager.GetInstanse().GetUserCurCage().userCageId.Equals(DataManager.GetInstanse().userData.cages[0].userCageId))
                {
                    SpeedUp();
                }
                else
                {
                    SwitchCageForClaimBreed();
                }
            }
            else
            {
                DialogManager.GetInstance().ShowBuyFeatherDialog();
            }
        }

        /// <summary>
        /// Picks the carousel reward in four steps: the roulette tier from the summed points, the
        /// parents' child gene, a rarity rolled against the tier's level-dependent probabilities,
        /// and a random card of that rarity from the gene's carousel list. The result reaches the
        /// popup through static CreateCarousel fields.
        /// </summary>
        public void SpinCarousel()
        {
            int rewardCount = 1;
            int totalTrainingPoint = GetInstance().CalculateBreedingPoint();
            int rouletteTireIndex = Util.GetRouletteTireIndexByPoints(totalTrainingPoint);

            List<BirdData> breedSelectedDogs = GetInstance().breedSelectedDogs;
            int resultGeneId = int.Parse(Util.GetChildGeneIdByParentsGenes(breedSelectedDogs[0].geneId, breedSelectedDogs[1].geneId));

            //Below we determine which probability dictionary to use to "roll the dice" based on the user level.
            UserData userData = DataManager.GetInstanse().userData;
            Dictionary<int, RouletteData.RouletteProbs> rarityProbability;
            // Levels up to the low maximum use the low table, levels up to the middle maximum use
            // the middle table, and all higher levels use the high table.
            if (userData.level <= userData.configData.rouletteRarityPercentLowMaxLevel)
            {
                rarityProbability = userData.configData.rouletteDataList[rouletteTireIndex].rarity_percent_low_levels;
            }
            else if (userData.level <= userData.configData.rouletteRarityPercentMiddleMaxLevel)
            {
                rarityProbability = userData.configData.rouletteDataList[rouletteTireIndex].rarity_percent_middle_levels;
            }
            else
            {
                rarityProbability = userData.configData.rouletteDataList[rouletteTireIndex].rarity_percent_high_levels;
            }

            // Integer Random.Range excludes its upper bound, so roll is a whole number from 0 to
            // 100.
            float roll = UnityEngine.Random.Range(0, 101);
            float threshold = 100f;
            int randomCreatureRarity = 0;
            // Rarity keys are read as 1 to Count. The threshold drops by each probability and the
            // first rarity whose threshold the roll reaches wins: with 60, 30 and 10 the
            // thresholds are 40, 10 and 0, so rolls 40-100 give 1, 10-39 give 2 and 0-9 give 3. If
            // no threshold is reached, rarity stays 0 and rewardCount stays 1.
            for (int i = 1; i <= rarityProbability.Count; i++)
            {
                threshold -= rarityProbability[i].probability;
                if (roll >= threshold)
                {
                    randomCreatureRarity = i;
                    // When the gene has no creatures of the rolled rarity, the rarity steps down
                    // by one, once, without checking the lower rarity again.
                    if (!DataManager.GetInstanse().userData.configData.creaturesGeneRarity[resultGeneId].Contains(randomCreatureRarity))
                    {
                        randomCreatureRarity--;
                    }
                    rewardCount = rarityProbability[i].count;
                    break;
                }
            }

            #region Picking reward creature.
            IList<CarouselCardData> carouselCardDataList = DataManager.GetInstanse().userData.configData.carouselDataList[resultGeneId + ""];

            //For performance, store existing cards in a collection and randomly pick their indexes.
            List<int> carouselIndexes = new List<int>();
            for (int i = 0; i < carouselCardDataList.Count; i++)
            {
                carouselIndexes.Add(i);
            }
            Debug.Log("rarity = " + randomCreatureRarity);
            int rewardDogId = -1;
            int iterator = 0;

            // Cards are drawn at random without replacement until one matches the rarity;
            // rewardDogId stays -1 if none matches or the loop stops after 64 draws.
            while (carouselIndexes.Count > 0)
            {
                iterator++;
                int randomCarouselIndex = UnityEngine.Random.Range(0, carouselIndexes.Count);
                //pick the creatures that fit the range of the randomized rarity and break
                if (carouselCardDataList[carouselIndexes[randomCarouselIndex]].rarity == randomCreatureRarity)
                {
                    rewardDogId = carouselCardDataList[carouselIndexes[randomCarouselIndex]].dogId;
                    break;
                }
                else
                {
                    carouselIndexes.RemoveAt(randomCarouselIndex);
                }
                if (iterator > 63)
                {
                    break;
                }
            }
            #endregion
            Debug.Log("Price Card Dog ID = " + rewardDogId);
            // Carousel call
            CreateCarousel.geneId = resultGeneId + "";
            CreateCarousel.dogId = rewardDogId;
            CreateCarousel.rewardCount = rewardCount;
            DialogManager.GetInstance().ShowCarouselPopupDialog();
        }

        /// <summary>
        /// Computes the feather cost from the first nest bird's breedTime, logs it, passes the cost
        /// negated to the breed-claim action, then opens the breed complete dialog for the nest.
        /// </summary>
        private void SpeedUp()
        {
            int speedUpFeather = Util.CalculateSpeedUpFeatherBasedOnRemainingTime(nest.firstDogData.breedTime);
            AnalyticsManager.instance.LogSpeedUpEvent(
                            AnalyticsManager.EVENT_BREED_SPEED_UP,
                            speedUpFeather,
                            nest.firstDogData.breedTime);
            ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_BREED_CLAIM, -speedUpFeather, false);
            DialogManager.GetInstance().ShowBreedCompleteDialog(nest);
        }

        /// <summary>
        /// In the first cage the complete dialog opens directly; from another cage the call goes
        /// through SwitchCageForClaimBreed, whose follow-up in TimerComplete is SpeedUp rather than
        /// this direct dialog.
        /// </summary>
        public void ClaimBreed()
        {
            if (DataManager.GetInstanse().GetUserCurCage().userCageId.Equals(DataManager.GetInstanse().userData.cages[0].userCageId))
            {
                DialogManager.GetInstance().ShowBreedCompleteDialog(nest);
            }
            else
            {
                SwitchCageForClaimBreed();
            }
        }

        /// <summary>
        /// Clears the selection only while the nest is neither FULL_NEST nor FULL_NEST_BASKET and
        /// breed mode is off, so a breed in progress keeps its birds.
        /// </summary>
        public void ClearForBreedingTab()
        {
            if (GetInstance().nest.nestState != Nest.FULL_NEST && GetInstance().nest.nestState != Nest.FULL_NEST_BASKET && !GameModeManager.instance.IsBreedMode())
            {
                breedSelectedDogs.Clear();
            }
        }

        /// <summary>
        /// Uses the same nest check without the mode condition, and also resets each bird's
        /// isBreeding flag and drops both scene references.
        /// </summary>
        public void ClearBreedSelectedDogs()
        {
            if (GetInstance().nest.nestState != Nest.FULL_NEST && GetInstance().nest.nestState != Nest.FULL_NEST_BASKET)
            {
                for (int i = 0; i < breedSelectedDogs.Count; i++)
                {
                    breedSelectedDogs[i].isBreeding = false;
                }
                breedSelectedDogs.Clear();
                firstDog = null;
                secondDog = null;
            }
        }

        /// <summary>
        /// Returns each listed bird to its previous cage on the main thread. A buffered old cage id
        /// overrides the bird's own, and the cage is looked up before oldCageId is reset to 0. The
        /// buffer entry is then dropped.
        /// </summary>
        private void BackToOldCage(object jsonObject)
        {
            GameScene.instance.RunOnMainThread(delegate ()
            {
                IDictionary response = (IDictionary)jsonObject;
                IList<object> userIds = (List<object>)response["user_parrot_ids"];
                for (int i = 0; i < userIds.Count; i++)
                {
                    BirdData birdData = GameScene.instance.RemoveBirdById(userIds[i]);
                    if (bufferOldCageIds.ContainsKey(birdData.userBirdId))
                    {
                        birdData.oldCageId = bufferOldCageIds[birdData.userBirdId];
                    }
                    CageData cage = DataManager.GetInstanse().GetCageByUserCageId(birdData.oldCageId.ToString());
                    birdData.oldCageId = 0;
                    bufferOldCageIds.Remove(birdData.userBirdId);
                    cage.birdDataList.Add(birdData);
                }
            });
        }

        /// <summary>
        /// Manager timer tick: activates both birds and sends them to the nest once breeding has
        /// started and both objects exist, then advances nest cooldowns.
        /// </summary>
        private void ManagerTimerComplete()
        {
            if (breedingIsStarted && firstDog != null && secondDog != null)
            {
                firstDog.SetActive(true);
                secondDog.SetActive(true);
                DogsReadyToBreed(firstDog, secondDog);
            }
            SetNextBreedTimer();
        }

        /// <summary>
        /// Counts each nest's remaining cooldown down by one per call, never below zero, and pushes
        /// the value to the quest dialog and the nest properties dialog when they are open.
        /// </summary>
        public void SetNextBreedTimer()
        {
            foreach (KeyValuePair<string, ItemData> item in nestsDatas)
            {
                if (item.Value.remainingCoolDownTime > 0)
                {
                    item.Value.remainingCoolDownTime--;
                }
                if (GameScene.instance.questStoryDialog.IsOpen)
                {
                    GameScene.instance.questStoryDialog.SetNextBreedTimer((long)item.Value.remainingCoolDownTime);
                }
                if (GameScene.instance.nestPropetiesDialogScript.IsOpen)
                {
                    GameScene.instance.nestPropetiesDialogScript.SetNextBreedTimerLabel((long)item.Value.remainingCoolDownTime);
                }
            }
        }

        /// <summary>
        /// Restores a breed in progress from a list of exactly two birds; other counts are ignored,
        /// and the caller's list reference itself is kept. When a nest is set, each bird present in
        /// the scene fills the first empty slot of firstDog or secondDog and gets the breed
        /// interruption as its action. The nest is then set up as FULL_NEST.
        /// </summary>
        public void SetBreedSelectedDogs(List<BirdData> bDogs)
        {
            if (bDogs.Count == 2)
            {
                breedSelectedDogs = bDogs;
                if (breedSelectedDogs.Count > 0 && nest != null)
                {
                    GameObject dogObject = null;
                    DogAI dogAI = null;
                    for (int i = 0; i < breedSelectedDogs.Count; i++)
                    {
                        dogObject = GameScene.instance.getBirdById(breedSelectedDogs[i].userBirdId);
                        if (dogObject != null)
                        {
                            if (firstDog == null)
                            {
                                firstDog = dogObject;
                                dogAI = firstDog.GetComponent<DogAI>();
                                dogAI.SetAction(dogAI.GetInterruptionByType<BreedInterruption>());
                            }
                            else if (secondDog == null)
                            {
                                secondDog = dogObject;
                                dogAI = secondDog.GetComponent<DogAI>();
                                dogAI.SetAction(dogAI.GetInterruptionByType<BreedInterruption>());
                            }
                        }
                    }
                    nest.InitNest(Nest.FULL_NEST, breedSelectedDogs);
                }

                LoadImagesForCarousel();
            }
        }

        /// <summary>
        /// Preloads the big image of every carousel card for the child gene of the two selected
        /// birds; does nothing unless exactly two are selected.
        /// </summary>
        public void LoadImagesForCarousel()
        {
            if (breedSelectedDogs.Count == 2)
            {
                int childGeneId = int.Parse(Util.GetChildGeneIdByParentsGenes(breedSelectedDogs[0].geneId, breedSelectedDogs[1].geneId));
                IList<CarouselCardData> carouselCardDataList = DataManager.GetInstanse().userData.configData.carouselDataList[childGeneId + ""];
                for (int i = 0; i < carouselCardDataList.Count; i++)
                {
                    AssetManager.GetInstance().LoadImage(Util.getLoadUrlByType("dog_big", carouselCardDataList[i].dogId + ""), Util.getLoadPathByType("dog_big"));
                }
            }
        }
    }
}
