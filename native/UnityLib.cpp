// The small native test library that CallNativeCode calls through DllImport("UnityLib").
extern "C" {

int PrintANumber()
{
    return 5;
}

int Add(int a, int b)
{
    return a + b;
}

}
