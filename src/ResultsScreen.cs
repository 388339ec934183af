/*
 * Shows the end-of-match results on one of two sub-panels: a solo panel with a message and an
 * optional scoreboard button, or a multiplayer panel with mode, scores, placement, credits, a
 * countdown and four shop icons. Opening either panel activates this object, and Close hides it
 * and blanks both panels. The multiplayer path fills its labels right away and starts a coroutine
 * that sets up the equipped vehicle, then after one frame a pattern offer and two car offers.
 * Refresh reruns that shop setup only while the multiplayer panel is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 *  End of game results screen control class
 */
public class ResultsScreen : MonoBehaviour
{
    /// <summary>
    /// Widgets for the multiplayer panel, assigned in the inspector; OpenMultiPlayerResultsScreen
    /// fills them and CloseMulti clears them.
    /// </summary>
    [Serializable]
    private struct MultiResults
    {       
        public UIWidget MultiPlayer;
        public UILabel ModeNameLable;
        public UILabel TypeLable;

        public UILabel PosLable;
        public UILabel PlayersLable;
        public UILabel ScoreLable;

        public UILabel PlaceLable;
        public UILabel BaseCoinLable;
        public UILabel BonusCoinLable;

        public UISprite TrophySprite;

        public UILabel CoundownLable;


        public GarageIconScript EqupedVehicle;
        public GarageIconScript BuyTexture;
        public GarageIconScript Option1;
        public GarageIconScript Option2;
    }

    /// <summary>
    /// Widgets for the solo panel: its root, the message label and the scoreboard button object
    /// that FinishSoloMode toggles.
    /// </summary>
    [Serializable]
    private struct SinglePlayerResults
    {
        public UIWidget SinglePlayer;
        public UILabel Text;
        public GameObject scoreBoard;
    }

    [SerializeField]
    private SinglePlayerResults SinglePlayer;
    [SerializeField]
    private MultiResults MultiPlayer;


    [SerializeField]
    private InGameUI GameUI;

    /// <summary>
    /// Indexed by place minus one, so place 3 reads index 2, "3rd". The non-infection branch can
    /// only show places 1 to 8; any other place indexes outside the array and throws
    /// IndexOutOfRangeException.
    /// </summary>
    private string[] positionList = new string[] { "1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th" };

    /// <summary>
    /// Both sub-panels are cleared whichever one was shown, so Close is valid after either open
    /// call.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        CloseSingle();
        CloseMulti();
    }

    private void CloseSingle()
    {
        SinglePlayer.SinglePlayer.gameObject.SetActive(false);
        SinglePlayer.Text.text = string.Empty;
        SinglePlayer.scoreBoard.SetActive(false);
    }

    /// <summary>
    /// Only finaltext and showScoreButton affect the panel. The scoreboard object is set on or off
    /// on every call, so a hidden button stays hidden on the next solo result.
    /// </summary>
    public void FinishSoloMode(SoloGameMode soloGameMode,string ModeName, string finaltext, bool showScoreButton)
    {
        gameObject.SetActive(true);
        SinglePlayer.SinglePlayer.gameObject.SetActive(true);
        SinglePlayer.Text.text = finaltext;
        SinglePlayer.scoreBoard.SetActive(showScoreButton);
    }

    public void OpenScoreBoard()
    {
        SinglePlayerManager.Instance.ShowScoreboard();
    }


    private void SinglePlayerRefresh()
    {
        
    }




//****************************MULTIPLAYER********************************************


    private void CloseMulti()
    {
        // Clearing the four garage icons here keeps vehicle data from one match out of the next
        // opening.
        MultiPlayer.MultiPlayer.gameObject.SetActive(false);


        MultiPlayer.ModeNameLable.text = string.Empty;
        MultiPlayer.TypeLable.text = string.Empty;


        MultiPlayer.PosLable.text = string.Empty;
        MultiPlayer.PlayersLable.text = string.Empty;
        MultiPlayer.ScoreLable.text = string.Empty;


        MultiPlayer.PlaceLable.text = string.Empty;
        MultiPlayer.BonusCoinLable.text = string.Empty;
        MultiPlayer.CoundownLable.text = string.Empty;



        MultiPlayer.EqupedVehicle.Clear();
        MultiPlayer.BuyTexture.Clear();
        MultiPlayer.Option1.Clear();
        MultiPlayer.Option2.Clear();
    }

    // Games finished lets set up the results screen
    public void OpenMultiPlayerResultsScreen(BaseMode gameMode, int postiion,int coins, int Bonus, PlayerState playerState)
    {
        gameObject.SetActive(true);
        // Unity runs the coroutine up to its first yield inside StartCoroutine, so the equipped
        // vehicle icon is built before the labels below. The pattern and car offers follow at the
        // end of the frame.
        StartCoroutine(SetupLeftSideShop());
       

        MultiPlayer.MultiPlayer.gameObject.SetActive(true);

        // Set up Mode and Score Type
        MultiPlayer.ModeNameLable.text = gameMode.ModeName;
        MultiPlayer.TypeLable.text = gameMode.ScoreType;

        // The mode writes positions, player names and scores into these three labels itself.
        gameMode.OpenScore(MultiPlayer.PosLable, MultiPlayer.PlayersLable, MultiPlayer.ScoreLable);

        // In infection mode the position is an outcome flag: 1 means the survivors escaped and -1
        // means the zombies won. Any other value writes none of the place or credit labels.
        if (gameMode.ThisMode == ModeType.InfectionMode)
        {
            if (postiion == 1)
            {
                
                MultiPlayer.PlaceLable.text = "Survivors\nEscaped";

                // A surviving player is shown coins; a player who was a zombie in a survivor win
                // is shown Bonus instead, as credits for tags.
                if (playerState == PlayerState.Survivor)
                {
                    MultiPlayer.BaseCoinLable.text = "You\nEscaped";
                    MultiPlayer.BonusCoinLable.text = "You have gained: " + coins + " Credits";
                }
                else
                {
                    if (playerState == PlayerState.HostZombie)
                    {
                        MultiPlayer.BaseCoinLable.text = "You were the host zombie";
                    }
                    else
                    {
                        MultiPlayer.BaseCoinLable.text = "You were caught and became a zombie";
                    }
                   
                    MultiPlayer.BonusCoinLable.text = "You have gained: " + Bonus + " Credits For your tags";
                }

            }
            else if (postiion == -1)
            {
                
                // This branch writes no credit line, so BonusCoinLable keeps whatever text it had.
                MultiPlayer.PlaceLable.text = "Zombies\nWin";

                if (playerState == PlayerState.HostZombie)
                {
                    MultiPlayer.BaseCoinLable.text = "You were the host zombie";
                }
                else
                {
                    MultiPlayer.BaseCoinLable.text = "You were caught and became a zombie";
                }
            }
        }
        else
        {

            // The tint is reset on every call because the default case sets it to black. Without
            // the reset, a low place in one match would darken the gold, silver or bronze trophy
            // in the next.
            MultiPlayer.TrophySprite.color = Color.white;

            switch (postiion)
            {
                case 1:
                    MultiPlayer.TrophySprite.spriteName = "trophy gold";
                    break;
                case 2:
                    MultiPlayer.TrophySprite.spriteName = "trophy silver";
                    break;
                case 3:
                    MultiPlayer.TrophySprite.spriteName = "trophy bronze";
                    break;
                default:
                    MultiPlayer.TrophySprite.spriteName = "trophy white";
                    MultiPlayer.TrophySprite.color= Color.black;
                    break;
            }

            // Example: place 2, coins 50, Bonus 0 gives "2nd Place", "You got 50 credits for
            // achieving 2nd Place" and an empty bonus line.
            MultiPlayer.PlaceLable.text = positionList[postiion-1] + " Place";
            MultiPlayer.BaseCoinLable.text = "You got "+coins+ " credits for achieving " +positionList[postiion-1]+ " Place";
            if (Bonus > 0)
            {
                MultiPlayer.BonusCoinLable.text = "And an additional " + Bonus + " credits for your score";
            }
            else
            {
                MultiPlayer.BonusCoinLable.text = string.Empty;
            }
        }
            
    }

    /// <summary>
    /// Builds the left-hand shop: the equipped car's icon first, then after end of frame the
    /// pattern offer, then the two car offers through OpenCars. The same vehicle-type icon is
    /// reused for the pattern offer.
    /// </summary>
    IEnumerator SetupLeftSideShop()
    {

        CarInfo info = SaveGameHandler.instance.GetCar();
        CarData data = ControlScript.Instance.carData;

        Car CarDetails = data.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());

        UIVehicleicon icon = MainUIControler.Instance.getIcon(CarDetails.GetVehicleType);


        MultiPlayer.EqupedVehicle.SetUp(info, CarDetails, icon, true);

        yield return new WaitForEndOfFrame();

        bool owned = false; 

        // Only customizable vehicles get a pattern offer; for any other vehicle the slot shows its
        // unavailable state.
        if (CarDetails.isCustomizable)
        {
            PatternData PatternToBeBought = getrand(data, info, ref owned);

            
            MultiPlayer.BuyTexture.SetUp(PatternToBeBought,owned,icon);
        }
        else
        {
            MultiPlayer.BuyTexture.TextureUnavilable();
        }




        OpenCars(data);
    }

    /// <summary>
    /// get a random pattern from the current vehicle as a pattern can be bought twice if the pattern can be bought from another vehicle
    /// </summary>
    /// <returns></returns>
    PatternData getrand(CarData data, CarInfo info,ref bool Owned)
    {
        // Candidates are unbought patterns other than Silver, Gold and Police. With no candidates,
        // Owned is set true and data.GetRandomPatternResults supplies the pattern. Otherwise one
        // candidate is picked uniformly; with 4 candidates, Range(0, 4) yields 0 to 3.
        BetterList<Owned> List = new BetterList<Owned>();
        
        foreach (Owned Pattern in info.paintBought)
        {
            if (!Pattern.bought && Pattern.name!="Silver" && Pattern.name != "Gold" && Pattern.name != "Police")
            {
                List.Add(Pattern);
            }
        }

        if (List.size == 0)
        {
            Owned = true;
            return data.GetRandomPatternResults();  
        }
        else
        {

            Owned = false;
            int id = UnityEngine.Random.Range(0, List.size);
            return data.GetPatternbyName(List[id].name);
        }

    }

    private void OpenCars(CarData data)
    {
        // Carlist holds locked cars whose purchase type is not None. UnlockedList holds unlocked
        // cars other than the equipped one, compared by GetOldID against the saved equipped ID.
        BetterList<Car> Carlist = new BetterList<Car>();
        BetterList<Car> UnlockedList = new BetterList<Car>();


        Car TempCar;
        int CurrentID = SaveGameHandler.instance.GetEquippedVehicle();

        for (int i = 0; i < data.NumberOfCars; i++)
        {
            TempCar = data.GetCarFromIterator(i);

            if (!SaveGameHandler.instance.GetCar(TempCar.GetSaveName).unlocked)
            {
                if (TempCar.GetPurchaseType != TransactionType.None)
                {
                    Carlist.Add(TempCar);
                    Debug.Log(TempCar.GetUIName);
                }
            }
            else
            {
                if (TempCar.GetOldID != CurrentID)
                {

                    UnlockedList.Add(TempCar);
                }
            }

           
        }

        // Set Up the right hand sid eof the screen

        int listsize = Carlist.size,option1Index=0,option2Index=1;

        if (listsize > 1)
        {
            // Range(int,int) excludes the upper bound, so option1Index is drawn from 1 to listsize-1
            // and option2Index from 0 to listsize-1. On a clash option2Index falls back to 0, which
            // option1Index can never be, so the two options always differ. With 5 locked cars,
            // option1Index could be 3 and option2Index 3, giving slots 3 and 0.
            option1Index = UnityEngine.Random.Range(1, listsize);
            option2Index = UnityEngine.Random.Range(0, listsize);
            if (option1Index == option2Index)
            {
                option2Index = 0;
            }
        }
        else if (listsize == 1)
        {
            // Option1 shows the single locked car at slot 0 and Option2 the car appended at slot 1
            // below.
            option1Index = 0;
            option2Index = 1;
            // With a single locked car, one unlocked car other than the equipped one pads the list
            // to two so Option2 has something to show; with no such car, the equipped one does.
            if (UnlockedList.size == 0)
                UnlockedList.Add(data.GetCarFromID(CurrentID));
            Carlist.Add(UnlockedList[UnityEngine.Random.Range(0, UnlockedList.size)]);
        }
        else if(listsize==0)
        {
            // With every purchasable car already unlocked, both options come from the unlocked
            // list instead. The pair is picked as above, appended at slots 0 and 1, and option1Index
            // and option2Index are reset to point at them.
            listsize = UnlockedList.size;
            option1Index = UnityEngine.Random.Range(1, listsize);
            option2Index = UnityEngine.Random.Range(0, listsize);
            if(option1Index == option2Index)
            {
                option2Index = 0;
            }

            Carlist.Add(UnlockedList[option1Index]);
            Carlist.Add(UnlockedList[option2Index]);

            option1Index = 0;
            option2Index = 1;
        }

        // Each offer is built from the save record found by the car's save name, the car itself
        // and the icon for its vehicle type. This passes false where the equipped vehicle passes
        // true.
        MultiPlayer.Option1.SetUp(SaveGameHandler.instance.GetCar(Carlist[option1Index].GetSaveName), Carlist[option1Index], MainUIControler.Instance.getIcon(Carlist[option1Index].GetVehicleType), false);
        MultiPlayer.Option2.SetUp(SaveGameHandler.instance.GetCar(Carlist[option2Index].GetSaveName), Carlist[option2Index], MainUIControler.Instance.getIcon(Carlist[option2Index].GetVehicleType), false);
    }

    public void UpdateTimer(float resultsTimer)
    {
        // The "0" format rounds to whole seconds, so 4.6 shows as 5.
        MultiPlayer.CoundownLable.text = "Next game starts in: "+resultsTimer.ToString("0");
    }

    public void OpenQuit()
    {
        // GameUI.ClickedQuit is handed to the quit dialog as the action to run.
        MainUIControler.Instance.OpenQuit(GameUI.ClickedQuit);
    }

    /// <summary>
    /// The four icons are cleared before the coroutine rebuilds them, so the offers are drawn again
    /// from current save data.
    /// </summary>
    private void MultiplayerRefesh()
    {
        Vehicles curType = MultiPlayer.EqupedVehicle.CurrnetVehicleType;

        MultiPlayer.EqupedVehicle.Clear();
        MultiPlayer.BuyTexture.Clear();
        MultiPlayer.Option1.Clear();
        MultiPlayer.Option2.Clear();

        StartCoroutine(SetupLeftSideShop());
    }

    public void Refresh()
    {
        // The panel's active state selects the branch: multiplayer when its root is active,
        // otherwise the solo refresh.
        if (MultiPlayer.MultiPlayer.gameObject.activeSelf)
        {
            MultiplayerRefesh();
        }
        else
        {
            SinglePlayerRefresh();
        }
    }
}
