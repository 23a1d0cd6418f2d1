/*
 * Decodes incoming calls for the ClientRoleShop interface and passes them to a subclass. Process
 * reads a field count, then for each field a type tag that Serializer splits into a field index
 * and a data type. It loads the known fields into object slots, skips unknown ones, and finally
 * calls the abstract handler with the slots cast to their types.
 */
using hcore;

public abstract class ClientRoleShopServlet : Servlet
{
    public ClientRoleShopServlet(bool reg, long id) : base(reg, id)
	{
    }
	/// <summary>
	/// Field 1 supplies result and field 2 supplies receipData; an implementation receives them
	/// only after every field of the call has been read.
	/// </summary>
	public abstract void onCheckIOSOrder(int result,string receipData);

	public override string InterfaceName()
	{
		return "ClientRoleShop";
	}
	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
        switch(method_id)
		{
            case 1:
            {
                object param_result = null;
                object param_receipData = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(int),ref param_result);
                        } break;
                        case 2:
                        {
                            Serializer.Load(inStream, datatype,typeof(string),ref param_receipData);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleShopServlet!");
                       } break;
					}                
				}
                // If field 1 never arrives, param_result stays null and the (int) unboxing cast
                // throws NullReferenceException before the handler runs. A missing receipData is
                // simply passed as null.
                onCheckIOSOrder( (int) param_result,(string) param_receipData);
            } break;
            default:
			{
                LogSystem<LogicLog>.Error("method " + method_id + " not found in ClientRoleShopServlet!");
            } break;
        }
    }
}
