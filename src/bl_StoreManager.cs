/*
 * Builds a grid of character slot buttons and handles buying and choosing characters through the
 * GamePlayer singleton. Start reloads the character list, marks base-held characters owned,
 * defaults the choice to the first character ID and builds the slots. Each slot is a prefab clone
 * whose look is set by toggling children at fixed indices and whose name is its character ID;
 * owned and selected slots switch the choice when clicked, others open the buy panel. Its Yes
 * button pays with coins or a rewarded ad, then BuyCharacter makes the slot owned and chosen, with
 * selectButton carrying the slot between clicks.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class bl_StoreManager : MonoBehaviour
{

    //Buy Panel
    [SerializeField] Button btnYes;
    [SerializeField] Button btnNo;
    /// <summary>
    /// Image in the buy panel that shows the sprite of the slot being bought.
    /// </summary>
    [SerializeField] Image selectCharacter;
    /// <summary>
    /// Buy confirmation panel: opened by BtnCharacterImg_OnClick, hidden by BuyCharacter or after
    /// the No animation.
    /// </summary>
    [SerializeField] GameObject chacterPanel;
    [SerializeField] Text coinText;
    /// <summary>
    /// Last clicked slot; BtnYes_OnClick and BuyCharacter act on it, so a slot click must set it
    /// first, and its name must parse as an int.
    /// </summary>
    Button selectButton;

    /* Character
    ---------------*/
    [SerializeField] Button BtnClose;
    /// <summary>
    /// Parent of all slot buttons; slots are looked up here by name, which is their character ID.
    /// </summary>
    [SerializeField] GameObject CatPanel;
    [SerializeField] GameObject ModalPanel;

    /// <summary>
    /// Slots past the end of the character list show the coming-soon state; e.g. 9 slots with 7
    /// characters leave slots 7 and 8 as coming soon.
    /// </summary>
    public int CharacterSlotCount = 9;

    /// <summary>
    /// Child positions inside the slot prefab, whose children must keep this order;
    /// childIndexHoldText is never assigned, so it is child 0.
    /// </summary>
    int childIndexHoldText;
    int childIndexSelectText = 1;
    int childIndexSoonText = 2;
    int childIndexCoinText = 3;
    int childIndexCoinIcon = 4;
    int childIndexCatImage = 5;
    int childIndexAdImage = 6;
    int childIndexNoSaleImage = 7;

    /// <summary>
    /// Sale type of the slot last opened in the buy panel; BtnYes_OnClick picks the ad or coin path
    /// from it.
    /// </summary>
    int sellType;

    [SerializeField] Button btnCharacter;
    [SerializeField] Bl_LobbyManager lobbyMgr;

    /// <summary>
    /// The same static list JsonCharacterData holds; entry i drives slot i.
    /// </summary>
    List<CharacterData> characterList;

    //SFX
    [SerializeField]
    AudioSource tapSoundSource;

    void OnEnable() { }

    /// <summary>
    /// Closes the buy panel after the modal's click animation: sets IsClick, waits half a second,
    /// plays the tap sound, then hides the panel.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        var animatorModalPanel = ModalPanel.GetComponent<Animator>();
        animatorModalPanel.enabled = true;
        animatorModalPanel.SetBool("IsClick", true);

        yield return new WaitForSeconds(.5f);
        RunTapSound();
        chacterPanel.SetActive(false);
    }

    void Start()
    {
        // Constructing JsonData reloads the character JSON, so GetData on the next line returns
        // the freshly loaded list.
        new JsonData();
        characterList = JsonCharacterData.GetData();

        // Base-held characters are written as owned on every Start, so they count as owned even on
        // a first run with no stored data.
        foreach (CharacterData characterData in characterList)
        {
            if (characterData.SellType == (int)SellType.BaseHold)
            {
                GamePlayer.Instance().SaveCharacter(characterData.CharacterId
                    , 1);
            }
        }

        // 0 stands for no stored choice, so the first character ID becomes the default selection.
        if (GamePlayer.Instance().LoadSelectedCharacter(0) == 0)
        {
            GamePlayer.Instance().SaveSelectedCharacter(ConstData.startCharacterId);
        }
        // Slots are built only after ownership and the default choice are stored, because building
        // reads both.
        SetCharacterData();

        btnYes.onClick.AddListener(BtnYes_OnClick);
        btnNo.onClick.AddListener(BtnNo_OnClick);
    }

    void RunTapSound()
    {
        // Plays only while the in-memory OptionAudio flag is false; the stored option value is not
        // read here.
        if (!GamePlayer.Instance().OptionAudio)
        {
            tapSoundSource.Play();
        }
    }

    public void SetUICoin()
    {
        this.coinText.text = GamePlayer.Instance().LoadCoin(0).ToString();
    }

    public void SetCharacterData()
    {
        // Copies the stored choice into memory so the comparison with each character ID below
        // matches what was saved.
        GamePlayer.Instance().SelectedCharacter = GamePlayer.Instance().LoadSelectedCharacter(0);

        Vector3 nextPosition = new Vector3(10, -130, 0);

        // Calling this method again adds another full set of slots, since nothing here removes
        // earlier ones.
        for (int i = 0; i < CharacterSlotCount; i++)
        {
            var character = Instantiate(btnCharacter, nextPosition, Quaternion.identity, CatPanel.transform);
            // Instantiate with a parent takes a world position, so the local position is set again
            // to place the slot relative to CatPanel.
            character.transform.localPosition = nextPosition;
            Button btn = character;

            //list out of index return Comming Soon
            if (characterList.Count - 1 < i)
            {
                character.transform.GetChild(childIndexSoonText).gameObject.SetActive(true);
            }
            else
            {
                // BuyCharacter, the select handler and the ID-range scans all find or parse slots
                // through this name.
                character.name = characterList[i].CharacterId.ToString();

                // Ad-sold slots show the ad badge with price and coin icon hidden; the badge is
                // hidden again if the slot is owned or selected.
                if (characterList[i].SellType == (int)SellType.AdSell)
                {
                    SetAdCharacter(characterList, i, character, btn);
                }

                // Stays true only for characters neither selected nor owned, which get the buy
                // handler; selected and owned slots get the select handler, so each slot ends with
                // exactly one listener.
                bool addBtn = true;
                if (GamePlayer.Instance().SelectedCharacter == characterList[i].CharacterId)
                {
                    addBtn = SetSelectCharacter(character, btn);
                }
                else
                {
                    // 1 means owned; the default 0 covers characters never stored.
                    if (GamePlayer.Instance().LoadCharacter(characterList[i].CharacterId, 0)
                        == 1)
                    {
                        addBtn = SetHoldCharacter(character, btn);
                    }
                }

                if (addBtn)
                {
                    SetSaleCharacter(characterList, i, character, btn);
                }

                // Compares stored coins with the number in the slot's price text and shows the
                // no-sale image when coins fall short.
                if (!IsSale(btn))
                {
                    character.transform.GetChild(childIndexNoSaleImage).gameObject.SetActive(true);
                }
            }

            // Runs for every slot, so coming-soon slots also get an image, the placeholder sprite.
            SetImageCharacter(characterList, i, character);
            nextPosition = SetLine(nextPosition, i);
        }
    }

    /// <summary>
    /// Shows the price and coin icon and wires the buy handler; ad-sold slots hide both again, but
    /// the price text keeps the Coin value, which BtnCharacterImg_OnClick, IsSale and
    /// BtnYes_OnClick later parse.
    /// </summary>
    void SetSaleCharacter(List<CharacterData> characterList, int i, Button character, Button btn)
    {
        character.transform.GetChild(childIndexCoinText).GetComponent<Text>().text = characterList[i].Coin.ToString();
        character.transform.GetChild(childIndexCoinText).gameObject.SetActive(true);
        character.transform.GetChild(childIndexCoinIcon).gameObject.SetActive(true);
        if (characterList[i].SellType == (int)SellType.AdSell)
        {
            character.transform.GetChild(childIndexCoinText).gameObject.SetActive(false);
            character.transform.GetChild(childIndexCoinIcon).gameObject.SetActive(false);
        }

        character.onClick.AddListener(() =>
        {
            BtnCharacterImg_OnClick(btn);
        });
    }

    void SetAdCharacter(List<CharacterData> characterList, int i, Button character, Button btn)
    {
        character.transform.GetChild(childIndexAdImage).gameObject.SetActive(true);
        character.transform.GetChild(childIndexCoinText).gameObject.SetActive(false);
        character.transform.GetChild(childIndexCoinIcon).gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false so SetCharacterData skips the buy handler; a click on an owned slot only
    /// switches the choice.
    /// </summary>
    bool SetHoldCharacter(Button character, Button btn)
    {
        btn.transform.GetChild(childIndexAdImage).gameObject.SetActive(false);
        character.transform.GetChild(childIndexHoldText).gameObject.SetActive(true);
        character.onClick.AddListener(() =>
        {
            BtnCharacterImgSelect_OnClick(btn);
        });
        return false;
    }

    /// <summary>
    /// Same as SetHoldCharacter but shows the select text, marking this slot as the current choice.
    /// </summary>
    bool SetSelectCharacter(Button character, Button btn)
    {
        btn.transform.GetChild(childIndexAdImage).gameObject.SetActive(false);
        character.transform.GetChild(childIndexSelectText).gameObject.SetActive(true);
        character.onClick.AddListener(() =>
        {
            BtnCharacterImgSelect_OnClick(btn);
        });
        return false;
    }

    void SetImageCharacter(List<CharacterData> characterList, int i, Button character)
    {
        // The image child is switched on for every slot before its sprite is chosen.
        character.transform.GetChild(childIndexCatImage).gameObject.SetActive(true);
        if (characterList.Count - 1 < i)
        {
            character.transform.GetChild(childIndexCatImage).GetComponent<Image>().sprite = Resources.Load(StringData.CatSoonImage, typeof(Sprite)) as Sprite;
        }
        else
        {
            character.transform.GetChild(childIndexCatImage).GetComponent<Image>().sprite = Resources.Load(characterList[i].ResourceFileName_Select, typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Moves the layout position: after every third slot it goes back to x=10 and down 280,
    /// otherwise 230 right. E.g. from (10,-130): i=0 gives (240,-130), i=1 gives (470,-130), i=2
    /// gives (10,-410).
    /// </summary>
    Vector3 SetLine(Vector3 nextPosition, int i)
    {
        var lineNum = (i + 1) % 3; //0,1,2 반복
        if (lineNum == 0)
        {
            nextPosition.x = 10;
            nextPosition.y += -280f;
        }
        else
        {
            nextPosition.x += 230f;
        }

        return nextPosition;
    }

    /// <summary>
    /// Finishes a purchase for selectButton along the path that sellType picks; other sale types do
    /// nothing.
    /// </summary>
    public void BtnYes_OnClick()
    {
        RunTapSound();

        var btn = selectButton;
        if (sellType == (int)SellType.AdSell)
        {
            // If no rewarded video is available nothing happens and the buy panel stays open.
            if (TORREREN_AppHelper.Instance.isVideoAdsAble)
            {
                // Background music stops for the ad and restarts only in the completed-view
                // branch, together with the ownership save and BuyCharacter.
                lobbyMgr.BGMSound.Stop();
                TORREREN_AppHelper.Instance.ShowRewardedAds(_complete =>
                {
                    if (_complete)
                    {
                        GamePlayer.Instance().SaveCharacter(int.Parse(btn.name), 1);
                        lobbyMgr.BGMSound.Play();
                        BuyCharacter();
                    }
                });
            }
        }
        else if (sellType == (int)SellType.AbleSell)
        {
            // Ownership is saved before coins are taken; the price comes from the slot's price
            // text, e.g. 500 coins and a price of 300 leave 200.
            GamePlayer.Instance().SaveCharacter(int.Parse(btn.name), 1);
            var myCoin = GamePlayer.Instance().LoadCoin(0);
            var catPrice = int.Parse(btn.transform.GetChild(childIndexCoinText).GetComponent<Text>().text);
            GamePlayer.Instance().SaveCoin(myCoin - catPrice);
            SetUICoin();
            BuyCharacter();
        }
    }

    /// <summary>
    /// Turns the bought slot into the chosen one: hides its ad, price and icon, closes the buy
    /// panel, swaps its buy listener for the select handler, moves the old choice back to held,
    /// then marks this slot selected and saves its ID.
    /// </summary>
    void BuyCharacter()
    {
        Button btn = selectButton;
        btn.transform.GetChild(childIndexAdImage).gameObject.SetActive(false);
        btn.transform.GetChild(childIndexCoinText).gameObject.SetActive(false);
        btn.transform.GetChild(childIndexHoldText).gameObject.SetActive(true);
        btn.transform.GetChild(childIndexCoinIcon).gameObject.SetActive(false);
        chacterPanel.SetActive(false);
        // Removes the buy handler added at runtime, so later clicks on this slot only switch the
        // choice instead of reopening the buy panel.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            BtnCharacterImgSelect_OnClick(btn);
        });

        // Slots are found by ID name, so only characters whose IDs lie within ConstData's range
        // are moved back to held.
        for (int i = ConstData.startCharacterId; i <= ConstData.endCharacterId; i++)
        {
            Transform find = CatPanel.transform.Find(i.ToString());
            if (find != null)
            {
                if (find.GetChild(childIndexSelectText).gameObject.activeSelf)
                {
                    find.GetChild(childIndexHoldText).gameObject.SetActive(true);
                    find.GetChild(childIndexSelectText).gameObject.SetActive(false);
                }
            }
        }

        btn.transform.GetChild(childIndexAdImage).gameObject.SetActive(false);
        btn.transform.GetChild(childIndexHoldText).gameObject.SetActive(false);
        btn.transform.GetChild(childIndexSelectText).gameObject.SetActive(true);
        GamePlayer.Instance().SaveSelectedCharacter(int.Parse(selectButton.name));
    }

    /// <summary>
    /// The panel hides only after PlayAnimation's half-second wait.
    /// </summary>
    public void BtnNo_OnClick()
    {
        StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// Opens the buy panel for a slot not yet owned: remembers the slot, shows its sprite and
    /// records its sale type by matching the slot name to a character ID.
    /// </summary>
    public void BtnCharacterImg_OnClick(Button btn)
    {
        RunTapSound();
        selectButton = btn;
        var myCoin = GamePlayer.Instance().LoadCoin(0);
        var catPrice = int.Parse(btn.transform.GetChild(childIndexCoinText).GetComponent<Text>().text);

        // The loop does not stop at a match, so with duplicate IDs the last entry sets the sprite
        // and sale type.
        for (var i = 0; i < characterList.Count; i++)
        {
            if (selectButton.name == characterList[i].CharacterId.ToString())
            {
                selectCharacter.sprite = Resources.Load(characterList[i].ResourceFileName_Select, typeof(Sprite)) as Sprite;
                sellType = characterList[i].SellType;
            }
        }

        // When coins fall short, selectButton and sellType are already updated but the panel stays
        // closed; ad-sold slots go through this check too, because their hidden price text holds
        // Coin.
        if (myCoin < catPrice)
        {
            return;
        }

        chacterPanel.SetActive(true);
    }

    /// <summary>
    /// True when stored coins reach the slot's price text, e.g. 100 coins against 150 gives false,
    /// 150 against 150 gives true.
    /// </summary>
    bool IsSale(Button btn)
    {
        var myCoin = GamePlayer.Instance().LoadCoin(0);
        var catPrice = int.Parse(btn.transform.GetChild(childIndexCoinText).GetComponent<Text>().text);
        if (myCoin < catPrice)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Makes an owned slot the current choice: any slot showing the select text goes back to held,
    /// this slot shows the select text, and its ID is saved as the selected character.
    /// </summary>
    public void BtnCharacterImgSelect_OnClick(Button btn)
    {
        RunTapSound();
        selectButton = btn;

        for (int i = ConstData.startCharacterId; i <= ConstData.endCharacterId; i++)
        {
            Transform find = CatPanel.transform.Find(i.ToString());
            if (find != null)
            {
                if (find.GetChild(childIndexSelectText).gameObject.activeSelf)
                {
                    find.GetChild(childIndexHoldText).gameObject.SetActive(true);
                    find.GetChild(childIndexSelectText).gameObject.SetActive(false);
                }
            }
        }

        btn.transform.GetChild(childIndexAdImage).gameObject.SetActive(false);
        btn.transform.GetChild(childIndexHoldText).gameObject.SetActive(false);
        btn.transform.GetChild(childIndexSelectText).gameObject.SetActive(true);
        GamePlayer.Instance().SaveSelectedCharacter(int.Parse(selectButton.name));

    }
}
