/*
 * Answers ILabsqSoapClient calls with fixed data built in memory, without contacting any service:
 * one worklist entry with five info pairs, one characteristic and fixed method fields, and an
 * acknowledgement for any sent result.
 */
namespace Selratia.ExternalQC.Talmevia.Adapter
{
    using Selratia.ExternalQC.Talmevia.Adapter.Oban;

    public class LabsqSoapClientDummy : ILabsqSoapClient
    {
        public QueryWorklistResponse QueryWorklist(QueryWorklistRequest request, string orderKeyForMock)
        {

            // The order number defaults to "333"; a non-null orderKeyForMock replaces it, and the
            // same value fills both FA_NUMBER and OrderID.
            string faNumber = "333";
            if (orderKeyForMock != null)
                faNumber = orderKeyForMock;

            QueryWorklistResponse response = new QueryWorklistResponse { Acknowledgement = "CREDENTIAL ACCEPTED", Worklist = new WorklistType[1] };

            response.Worklist[0] = new WorklistType();
            response.Worklist[0].Info = new InfoType[5];
            response.Worklist[0].Info[0] = new InfoType { Name = "FA_NUMBER", Value = faNumber };
            response.Worklist[0].Info[1] = new InfoType { Name = "MAT_NR", Value = "31415" };
            response.Worklist[0].Info[2] = new InfoType { Name = "CHARGE", Value = "1234" };
            response.Worklist[0].Info[3] = new InfoType { Name = "MATKBEZ", Value = "Material 1" };
            response.Worklist[0].Info[4] = new InfoType { Name = "SAMPLEID", Value = "1" };

            response.Worklist[0].Characteristic = new CharacteristicType[1];
            // Only UpperLimit1 is set here, so LowerLimit1 keeps its type's default value.
            response.Worklist[0].Characteristic[0] = new CharacteristicType { ID = "834", UpperLimit1 = 3.3 };
            response.Worklist[0].Instrument = "Instr.";
            response.Worklist[0].Method = "Method";
            response.Worklist[0].MethodID = "Method Id";
            response.Worklist[0].OrderID = faNumber;
            return response;


        }

        public SendResultResponse SendResult(SendResultRequest request)
        {
            // The request is not inspected; every call gets the same acknowledgement.
            return new SendResultResponse { Acknowledgement = "CREDENTIAL ACCEPTED" };


        }
    }
}
