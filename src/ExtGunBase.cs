namespace Zero
{
    /// <summary>
    /// The gun an NPC holds; a shot is a real bullet from the fire point, taken from the magazine.
    /// </summary>
    public class ExtGunBase : Weapon
    {
        public void CallShoot()
        {
            Fire();
        }
    }
}
