/*
 * Parameterless delegate type whose implementations return an IJsonWrapper.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory();
}
