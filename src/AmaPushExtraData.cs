using System;

/// <summary>
/// Extra data of a reward reminder, sent as the notification's extra_info.
/// </summary>
[Serializable]
public class AmaPushExtraData
{
    public int ruby;
}
