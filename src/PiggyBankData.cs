/*
 * Holds the piggy bank's coin deposit, saved with SaveGame under "pigData". InitData loads it,
 * using a fresh zero deposit when Load gives null, and UpdatePiggyBank adds to it and saves at
 * once; both push the new total to PigRedIconUpdate for its subscribers. GetPigIcon gives 10 to 30
 * coins, since Next excludes its upper bound 31.
 */
using BayatGames.SaveGamePro;
using UniRx;

/// <summary>
/// 存钱罐
/// </summary>
public class PiggyBankData : Util.Singleton<PiggyBankData>
{
    public class PigData
    {
        public int deposit;
    }

    private string pigKey = "pigData";
    private System.Random random = new System.Random();
    public PigData pigData = new PigData();
    public ReactiveProperty<int> PigRedIconUpdate = new ReactiveProperty<int>();

    public void InitData()
    {
        pigData = SaveGame.Load<PigData>(pigKey) ?? new PigData();
        PigRedIconUpdate.Value = pigData.deposit;
    }

    public void UpdatePiggyBank(int add)
    {
        pigData.deposit += add;
        SaveGame.Save(pigKey, pigData);
        PigRedIconUpdate.Value = pigData.deposit;
    }

    /// <summary>
    /// 一个红包存入的金币
    /// </summary>
    public int GetPigIcon()
    {
        return random.Next(10, 31);
    }
}
