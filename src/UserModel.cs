/*
 * Snapshot of a user's current hard currency for saving, copied from HardCurrencyManager and
 * rendered as indented JSON by ToString.
 */
using UnityEngine;

public class UserModel
{
    #region Fields
    public int CurrentHardCurrency;
    #endregion

    #region Methods
    public UserModel()
    {
        
    }

    public UserModel(User user)
    {
        CurrentHardCurrency = user.HardCurrencyManager.Current;
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(this, true);
    }
    #endregion
}
