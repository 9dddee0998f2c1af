/*
 * Node numbers; NODE_UNKNOWN is -1, and the numbering skips 4 and 6 to 31.
 */
namespace Ralvidor.Essentials.Flow {
	public enum NodeID { NODE_UNKNOWN = -1, NODE_CENTRAL = 0, NODE_SSECG = 1, NODE_SSEEG = 2, NODE_SPO2 = 3, NODE_SSX = 5, NODE_202T = 32 };

}
