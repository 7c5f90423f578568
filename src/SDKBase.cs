/*
 * Empty SDK surface whose Init, Login, LogOut and Pay do nothing unless overridden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SDKBase
{

    public virtual void Init(int flag = 0)
    {

    }

    public virtual void Login()
    {

    }

    public virtual void LogOut()
    {

    }

    public virtual void Pay()
    {

    }
}
