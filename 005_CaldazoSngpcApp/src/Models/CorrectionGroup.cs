/*
 * Keeps one correction together with its observations, starting from a new correction of type 0
 * and an empty list. Load swaps in the stored correction and observations for an operation when
 * one exists. Apply hands the current pair to Correction.Apply for an operation.
 */
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Sngpc.App.Models
{
    public class CorrectionGroup
    {
        private Correction mobjCorrection = new Correction();
        private IList<Observation> mobjObservations = new List<Observation>();

        public CorrectionGroup()
        {
            mobjCorrection.Type = 0;
        }

        public IList<Observation> Observations
        {
            get { return mobjObservations; }
        }

        public Correction Correction
        {
            get { return mobjCorrection; }
            set { mobjCorrection = value; }
        }

        public void Apply(int operationType, long id)
        {
            Correction.Apply(operationType, id, mobjCorrection, mobjObservations);
        }

        public void Load(int operationType, long operationId)
        {
            var _localCorrection = Correction.SelectByOperation(operationId, operationType);

            // An Id of 0 means nothing was found, so the current correction is kept; otherwise it
            // is disposed before being replaced.
            if (_localCorrection.Id != 0)
            {
                mobjCorrection.Dispose();
                mobjCorrection = _localCorrection;
            }

            if (mobjCorrection.Id != 0)
            {
                // Clearing empties the old list object, so callers still holding the earlier
                // Observations reference see it empty.
                mobjObservations.Clear();
                mobjObservations = Observation.SelectByCorrectionId(mobjCorrection.Id);
            }
        }
    }
}
