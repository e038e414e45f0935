/// <summary>
/// A concrete user type that adds nothing to the fields and methods of UserBase.
/// </summary>
public class MasterUser : UserBase
{
	

}
