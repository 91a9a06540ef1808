namespace Selratia.Computation.Matching.Calculation;

// Registration types of the engine input converters: callers take them by these interfaces and
// use the concrete wrappers behind them.
public interface IPoco2SeLightWrapper
{
}

public interface IPoco2SePigmentWrapper
{
}

public interface IPoco2SeProbeWrapper
{
}

public interface IPoco2SeSubstrateWrapper
{
}

public interface IConvertBackFromSe
{
}
