/*
 * Row classes for the JSON tables in Resources/Config. ConfigData loads one list per class in this
 * namespace, looked up by class name, and Get<T> finds a row by the id field every class here
 * declares. ConfigMgr reads the GlobalConfig row with id 1 for the server address and the starting
 * ecpm and ltv.
 */
namespace EasyExcelGenerated
{
    public class AnswerConfig
    {
        public int id;
        public string subject;
        public string right;
        public string wrong;
        public int age;
    }

    public class GlobalConfig
    {
        public int id;
        public string serverUrl;
        public float ecpm;
        public float ltv;
    }

    public class ECPMConfig
    {
        public int id;
        public float ecpm;
        public float coefficient;
        public float constant;
    }

    public class VideoDampingConfig
    {
        public int id;
        public int allVideos;
        public float coefficient;
    }

    public class WithDrawDampingConfig
    {
        public int id;
        public float HbMin;
        public float GetNum;
    }

    public class RewardConfig
    {
        public int id;
        public float EcpmMax;
        public float CashReward;
    }

    public class RepetitionWDConfig
    {
        public int id;
        public float rmb;
        public string[] key;
    }

    public class WithdrawItemConfig
    {
        public int id;
        public float rmb;
    }

    public class DrawConfig
    {
        public int id;
        public int Level;
    }
}
