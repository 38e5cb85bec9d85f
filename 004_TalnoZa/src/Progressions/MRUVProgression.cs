/*
 * Produces a value that grows by Acceleration on every tick from InitialSpeed, with its tick
 * counter reset by Start. Both inputs are locked while the progression is running.
 */
namespace TalnoZa.Progressions
{
    public class MRUVProgression : ProgressionBase
    {
        private double mdblInitialSpeed;
        private int mintCurrentTime;
        private double mdblAcceleration;

        public MRUVProgression()
        {
        }

        public double InitialSpeed
        {
            get { return mdblInitialSpeed; }
            set
            {
                if (IsRunning)
                {
                    throw new System.InvalidOperationException("Não é possivel alterar InitialSpeed enquanto a progressão estiver em andamento");
                }
                mdblInitialSpeed = value;
            }
        }

        public double Acceleration
        {
            get { return mdblAcceleration; }
            set
            {
                if (IsRunning)
                {
                    throw new System.InvalidOperationException("Não é possivel alterar Acceleration enquanto a progressão estiver em andamento");
                }
                mdblAcceleration = value;
            }
        }

        protected override double GetNextProgression()
        {
            // The counter goes up before it is used, so the first value is InitialSpeed +
            // Acceleration. For example, 2 + 0.5 × 1 = 2.5.
            mintCurrentTime++;
            return mdblInitialSpeed + mdblAcceleration * mintCurrentTime;
        }

        protected override void OnValueChanged()
        {
        }

        public override void Start()
        {
            // Reset before registering, so the worker thread's first tick counts from zero.
            mintCurrentTime = 0;
            base.Start();
        }
    }
}
