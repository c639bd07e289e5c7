namespace GALREVAN.Framework.Common.Responses
{
    /// <summary>
    /// A service response that carries one item.
    /// </summary>
    public class ResponseObject<T>
    {
        public T? Data { get; set; }
    }

    /// <summary>
    /// A service response that carries one page of items and the total count.
    /// </summary>
    public class ResponsePagination<T>
    {
        public List<T>? Data { get; set; }
        public int Page { get; set; }
        public int Size { get; set; }
        public int Total { get; set; }
    }
}
