using System.Collections.Generic;

/// <summary>
/// One tab of challenges with the page shown.
/// </summary>
public class PKType
{
    public int page;
    public List<PK> list = new List<PK>();
}
