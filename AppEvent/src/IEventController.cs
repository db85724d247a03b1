using AppEvent.Event;
using AppEvent.Result;

namespace AppEvent {
    // 事件控制接口
    public interface IEventController {
        // 依据事件参数处理事件
        EventResult processEvent(IGenericEvent myEvent);
    }
}
