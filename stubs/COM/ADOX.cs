// Stands in for the part of ADOX's interop assembly (ADOX) that src/ADOX uses and does not hold:
// the permission enums, Properties and Catalog. Declarations only: ADOX can't be had and COM does
// not run under Mono.
namespace ADOX
{
    public enum ObjectTypeEnum
    {
    }

    public enum RightsEnum
    {
    }

    public enum ActionEnum
    {
    }

    public enum InheritTypeEnum
    {
        adInheritNone = 0
    }

    public interface Properties
    {
    }

    public interface Catalog
    {
    }
}
