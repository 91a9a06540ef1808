using System.Collections.Immutable;
using Selratia.Computation.Matching.Domain;
using Selratia.Produce.Cq.Entities.DTO;
using Selratia.ScientificEngine.WebAPI.Contracts.Matching;
using Selratia.Specify.Infrastructure.CalibrationBases.Guess;
using Selratia.Specify.Infrastructure.Pigments;

namespace Selratia.Computation.Matching.DTO;
