/*
 * Lists nearby players as cards that are reused from one show to the next. ShowUsers adds cards
 * only when a reply has more users than there are cards, refills the first cards and closes the
 * rest. Follow sends a follow for a card's user and redraws that card on success.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using usercmd;

/// <summary>
/// The shake screen (FRIEND_YAOYIYAO): each show asks for the players nearby and shows a card each
/// (List/Card is the row to copy), with their distance and a follow button.
/// </summary>
public class FriendUIYaoYiYao : AppModule
{
    private Transform LIST;
    private GameObject CARD;
    private List<FriendCardYaoYiYao> CARDS = new List<FriendCardYaoYiYao>();

    protected override void OnInit()
    {
        LIST = transform.Find("List");
        CARD = LIST.Find("Card").gameObject;
        CARD.SetActive(false);
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(Hide);
    }

    protected override void OnShow()
    {
        base.OnShow();
        FriendsManager.Request<UsersNearby>(MsgType.UsersNearby, null, null, ShowUsers);
    }

    private void ShowUsers(UsersNearby nearby)
    {
        for (int i = 0; i < nearby.Users.Count; i = i + 1)
        {
            // Cards are made in index order, so i equals the count exactly when the pool is one
            // card short; with 3 cards and 5 users, for example, Card4 and Card5 are made here.
            if (i == CARDS.Count)
            {
                GameObject go = Object.Instantiate(CARD);
                go.transform.SetParent(LIST, false);
                go.name = "Card" + (i + 1);
                FriendCardYaoYiYao card = go.AddComponent<FriendCardYaoYiYao>();
                card.MANAGERUI = this;
                card.Online();
                CARDS.Add(card);
            }
            CARDS[i].Open(nearby.Users[i]);
        }
        for (int i = nearby.Users.Count; i < CARDS.Count; i = i + 1)
        {
            CARDS[i].Close();
        }
    }

    public void Follow(FriendCardYaoYiYao card)
    {
        RetUser user = card.DATA;
        FriendsManager.Instance.FollowPlayer(user.Id, () =>
        {
            // Marks the local copy so the redrawn card shows the follow.
            user.IsFriend = true;
            card.Open(user);
        });
    }
}
