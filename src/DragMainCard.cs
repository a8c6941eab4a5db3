/*
 * Drives the selected card shown above the card list, which can enter a drag mode to swap places
 * with another card. When it is not dragging, a click closes the selection and restores the list
 * view. In drag mode, OnPointerDown arms dragging, Update makes the card follow the mouse while
 * the left button is held, and OnPointerUp raycasts the UI for another MainCardClass. On a hit the
 * two cards exchange data, the fight list is saved, and the selection closes. On a miss the card
 * snaps back to (0, -1, 0).
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
public class DragMainCard : MainCardClass, IPointerDownHandler, IPointerUpHandler
{

    /// <summary>
    /// Set by StartDragMode and cleared by a successful drop or by OverDrageMode. While it is true,
    /// RemoveCardSelect does nothing.
    /// </summary>
    public bool IsDrage;
    private bool CanDrage;

    public GameObject CancleButton;  
    void Start()
    {
        CardList_View = FindObjectOfType<CardListView>();
        btn = GetComponent<Button>();
        btn.onClick.AddListener(() => { RemoveCardSelect(); });
    }
    public void Update()
    {
        if(Input.GetMouseButton(0))
        {
            if(IsDrage && CanDrage)
            {
                Vector3 _MousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The card follows the mouse in world space at a fixed z of -1.
                transform.position = new Vector3(_MousePos.x, _MousePos.y, -1);
            }
        }
    }
    public void RemoveCardSelect()
    {
        if(!IsDrage)
        {
        this.gameObject.SetActive(false);
        if(btn)
        {
        btn.interactable = true;
        }
            CardList_View = FindObjectOfType<CardListView> ();
            CardList_View.InfoButton.gameObject.SetActive(false);
            CardList_View.UseButton.gameObject.SetActive(false);
            CardList_View.InfoButton.interactable = true;
            CardList_View.Mask.gameObject.SetActive(false);
            CardList_View.SetFigthCardList();
            CardList_View.HideAllChageButton();
            CardList_View.ShowAllFightCardButton();
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsDrage)
        {
            print("Index:"+ Index);
            CanDrage = true;
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsDrage)
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                List<RaycastResult> RR_RayCase = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, RR_RayCase);
                MainCardClass _MCC_Card = null;
                for (int i = 0; i < RR_RayCase.Count; i++)
                {
                    if (RR_RayCase[i].gameObject.GetComponent<MainCardClass>() != null)
                    {
                        // The raycast also hits the dragged card itself, so it is skipped. The
                        // first other MainCardClass found becomes the target.
                        if (RR_RayCase[i].gameObject != this.gameObject)
                        {
                            print(RR_RayCase[i].gameObject.name);
                            _MCC_Card = RR_RayCase[i].gameObject.GetComponent<MainCardClass>();
                            break;
                        }
                    }
                }
                if (_MCC_Card != null)
                { 
                    // This snapshot of the target's data is taken before the target is overwritten
                    // with this card's data, so the target's former Index is still readable below.
                    MainCardData _MainCardData = new MainCardData();
                    _MainCardData.setMainCardData(_MCC_Card);
                    _MCC_Card.SetMainCardData(this);
                    // Hides the list entry at this card's Index and shows the entry at the
                    // target's former Index.
                    CardList_View.AllCardList[Index].gameObject.SetActive(false);
                    CardList_View.AllCardList[_MainCardData.Index].gameObject.SetActive(true);
                    CardList_View.SaveFigthCardList();
                    CardList_View.IsChange = true;
                    // Cleared before RemoveCardSelect, which returns early while IsDrage is true.
                    IsDrage = false;
                    RemoveCardSelect();
                }
                else
                {
                    // A release over UI that holds no other card returns this card to its fixed
                    // resting position.
                    transform.position = new Vector3(0, -1, 0);
                }
            }
        }
        // Every release disarms following, even when drag mode stays on.
        CanDrage = false;
    }
    public void OverDrageMode()
    {
        // The order matters: IsDrage must be false for RemoveCardSelect to close the selection.
        IsDrage = false;
        RemoveCardSelect();
    }
    public void StartDragMode()
    {
        IsDrage = true;
        CardList_View.ShowAllChageButton();
        CardList_View.HideAllCardList();
        CardList_View.InfoButton.gameObject.SetActive(false);
        CardList_View.InfoButton.interactable = true;
        CardList_View.UseButton.gameObject.SetActive(false);
        CardList_View.UseButton.interactable = true;
    }
    public void SetData(MainCardClass _MainCardClass)
    {
        // Icon comes from this object's own Image, so SetData needs an Image on the same
        // GameObject.
        Icon = GetComponent<Image>();
        Index = _MainCardClass.Index;
        CardIndex = _MainCardClass.CardIndex;
        DBCard_Info = _MainCardClass.DBCard_Info;
        Icon.sprite = _MainCardClass.Icon.sprite;
    }
}
