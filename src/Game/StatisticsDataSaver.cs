/*
 * Loads the persisted statistics record, counts this launch, mirrors the count to DataStorage, and
 * saves it back. IsFirstLoad is derived from that count.
 */
namespace Game
{
    public class StatisticsDataSaver : PermanentSingleton
    {
        private string saveFileName = "StatisticsBlockRoom";

        public StatisticsSaveData StatisticsSaveData { get; private set; }

        public bool IsFirstLoad
        {
            // The count is incremented in Init, so the first launch goes from 0 to 1 and reads
            // true, while the second launch reaches 2 and reads false. StatisticsSaveData is null
            // until Init runs, so reading this earlier throws.
            get { return StatisticsSaveData.gameStartedCount <= 1; }
        }

        public override void Init()
        {
            Load();
            StatisticsSaveData.gameStartedCount ++;
            DataStorage.gameStartedCount = StatisticsSaveData.gameStartedCount;
            // Saving straight after the increment makes the launch count persist even if nothing
            // else is saved this run.
            Save();
        }

        public void Save()
        {
            DataSaver.Save(StatisticsSaveData, saveFileName);
        }

        private void Load()
        {
            StatisticsSaveData =  DataSaver.Load<StatisticsSaveData>(saveFileName);
            // Falls back to a fresh record, with the count at 0, whenever the loader returns null.
            if (StatisticsSaveData == null)
            {
                StatisticsSaveData = new StatisticsSaveData();
            }
        }
    }
}
