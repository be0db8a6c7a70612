/*
 * Holds a button's image, sprite, label and collider, plus one stored callback delegate taking
 * zero to three arguments. The SetCallBack overloads store the delegate and a byte index. The
 * CallBack overloads invoke it only when its delegate type matches the given type arguments
 * exactly, and otherwise do nothing. OnClick instead sends the message named sendMsg to target,
 * passing this component, and it is the only path gated by canClick.
 */
using UnityEngine;
using System;

public class ButtonUI : MonoBehaviour
{
    public UIImageButton   imgBtn    = null;
    public UISprite sprBtn      = null;
    public UILabel  lblBtn      = null;
    public BoxCollider     colider = null;

    public byte       funcIndex { private set; get; }
    public bool       canClick { private set; get; }
    /// <summary>
    /// Kept as the base Delegate type so one field can hold any arity; the CallBack overloads
    /// recover the typed delegate with an as-cast.
    /// </summary>
    public Delegate   callback  = null;
    public GameObject target    = null;
    public string     sendMsg   = null;

    void Awake()
    {
        // Buttons start clickable; SetClickEnable changes this.
        canClick = true;
    }

    public void SetImg(BTN_COLOR color)
    {
        DnGameAttribute.SetImgButtonSprite(imgBtn, color);
        DnGameAttribute.SetButtonSprite(sprBtn, color);
    }

    public void SetLabel(string btnText)
    {
        lblBtn.text = btnText;
    }

    public void SetClickEnable(bool IsEnable)
    {
        canClick = IsEnable;
    }

    public void SetActive(bool IsActive)
    {
        gameObject.SetActive(IsActive);
    }

    public void SetCallBack(Callback handler, byte index = 0)
    {
        funcIndex = index;
        callback = handler;
    }

    public void SetCallBack<T>(Callback<T> handler, byte index = 0)
    {
        funcIndex = index;
        callback = handler;
    }

    public void SetCallBack<T, U>(Callback<T, U> handler, byte index = 0)
    {
        funcIndex = index;
        callback = handler;
    }

    public void SetCallBack<T, U, Z>(Callback<T, U, Z> handler, byte index = 0)
    {
        funcIndex = index;
        callback = handler;
    }

    public void CallBack()
    {
        if (callback != null)
        {
            // Only an argument-free Callback matches; a stored Callback<T> makes this call do
            // nothing.
            if (callback as Callback != null)
            {
                Callback cb = callback as Callback;
                cb();
                return;
            }
        }
    }

    public void CallBack<T>(T t)
    {
        if (callback != null)
        {
            // Type arguments must match exactly: a handler stored as Callback<int> is not found by
            // CallBack<long>, and the call silently does nothing.
            if (callback as Callback<T> != null)
            {
                Callback<T> cb = callback as Callback<T>;
                cb(t);
                return;
            }
        }
    }

    public void CallBack<T, U>(T t, U u)
    {
        if (callback != null)
        {
            if (callback as Callback<T, U> != null)
            {
                Callback<T, U> cb = callback as Callback<T, U>;
                cb(t, u);
                return;
            }
        }
    }

    public void CallBack<T, U, Z>(T t, U u, Z z)
    {
        if (callback != null)
        {
            if (callback as Callback<T, U, Z> != null)
            {
                Callback<T, U, Z> cb = callback as Callback<T, U, Z>;
                cb(t, u, z);
                return;
            }
        }
    }

    public void OnClick()
    {
        // Requires both canClick and a message name; the CallBack methods ignore canClick.
        if(canClick && sendMsg != null)
        {
            target.SendMessage(sendMsg, this);
            return;
        }
    }
}
