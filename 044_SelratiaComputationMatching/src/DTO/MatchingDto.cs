using System.Collections.Immutable;
using Selratia.Computation.Matching.Domain;

namespace Selratia.Computation.Matching.DTO;
