/*
 * A lazily created singleton that gives access to the database, the replay saver and a cross
 * statistics object. The database and replay saver are taken from GameState's instance helper when
 * the Service is built. Because InitFields reads GameState.Instance, creating the Service also
 * creates GameState if it does not exist yet.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.Core{
    public class Service{
        private static Service _instance;

        public Service(){
            InitFields();
        }

        private CrossStatistics _crossStatistics;
        public CrossStatistics CrossStatistics
        {
            get
            {
                // The getter falls back to a new BlankStatistics whenever the field is null, so it
                // never returns null, even after null has been assigned.
                if (_crossStatistics == null)
                {
                    _crossStatistics = new BlankStatistics();
                }
                return _crossStatistics;
            }
            set
            {
                _crossStatistics = value;
            }
        }

        public IDataBase DataBase;

        private ReplaySaver replaySaver;
        public ReplaySaver ReplaySaver
        {
            get{
                return replaySaver;
            }
            set{
                replaySaver = value;
            }
        }

        public static Service Instance{
            get{
                if (_instance == null){
                    _instance = new Service();
                }
                return _instance;
            }
        }

        /// <summary>
        /// This method is public, so calling it again fetches both fields afresh from whatever
        /// InstanceHelper is assigned at that moment.
        /// </summary>
        public void InitFields(){
            DataBase = GameState.Instance.InstanceHelper.GetDataBase();
            replaySaver = GameState.Instance.InstanceHelper.GetReplaySaver();
        }
    }
}
