public class Tutorial
{
    //Enemies left in the tutorial, counted down as they die
    public static int enemyCount;
}
