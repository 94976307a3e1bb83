#!/usr/bin/env python3
"""Stand-in for a microcontroller (a device the project cannot have here), used for tests
and for trying the program. It answers JalvoDex's ISP protocol, or with --bootloader a
BootLoader template's protocol, on a pseudo-terminal that a link named like a Windows port
(COM7) points to. Mono needs libptyshim.so (ptyshim.c) preloaded to open the pty as a
serial port. Python 3 standard library only.

Frames follow 005_JalvoDex/src/ISP/OperateMsg.cs:
  PC -> device (SendOneCMD, :53-210): 68 CMD LenH LenL payload SUM 16, head and tail fixed
    by Signal.cs:9-10, SUM = low byte of the sum of head..last payload byte.
  device -> PC (parsed by dataReceiveOk :452, AnalysisData :531): HEAD TYPE 00 Len payload
    SUM TAIL, HEAD/TAIL from the IC row, SUM as above (the row's CheckType is never read).
Memory starts erased (0xFF); the dump runs from the lowest to the highest written address
with gaps 0xFF.
"""
import argparse, base64, json, os, select, signal, sys, tty

SECTOR = 512  # OperateMsg.getSector: numBitEarse


class Chip:
    """Flash memory and stream reassembly shared by every protocol."""

    def __init__(self, a):
        self.a, self.mem, self.buf, self.dump = a, {}, bytearray(), lambda: None

    def log(self, msg):
        if not self.a.quiet:
            print(msg, file=sys.stderr, flush=True)

    def erase(self, lo, hi):
        for k in [k for k in self.mem if lo <= k < hi]:
            del self.mem[k]

    def image(self):
        if not self.mem:
            return b""
        lo, hi = min(self.mem), max(self.mem)
        return bytes(self.mem.get(k, 0xFF) for k in range(lo, hi + 1))

    def idle(self):
        """No byte came for a while, so the buffer cannot start with a frame: skip one byte
        and look again. Returns the replies to frames found after it."""
        if not self.buf:
            return []
        self.log("skip %02X" % self.buf.pop(0))
        return self.feed(b"")


class Isp(Chip):
    """ISP protocol: ISP/OperateMsg.cs and ISP/BurningOperations.cs."""

    def __init__(self, a):
        super().__init__(a)
        self.order = "little" if a.little_endian else "big"  # BurnConfig.Alignment
        self.start = self.ptr = a.base  # set by 0x30, advanced by 0x22

    def num(self, b):
        return int.from_bytes(b, self.order)

    def frame(self, code, data=b""):
        f = bytes([self.a.head, code, 0, len(data)]) + data
        return f + bytes([sum(f) & 0xFF, self.a.tail])

    def feed(self, data):
        """Takes received bytes; returns the replies, one frame each, in order."""
        self.buf += data
        out = []
        while True:
            i = self.buf.find(0x68)
            del self.buf[:i if i >= 0 else len(self.buf)]
            n = self.buf[2] << 8 | self.buf[3] if len(self.buf) >= 4 else 1 << 16
            if len(self.buf) < 6 + n:
                return out
            f = bytes(self.buf[:6 + n])
            if f[-1] != 0x16:  # not a frame start: look for the next 0x68
                del self.buf[:1]
                continue
            del self.buf[:6 + n]
            self.log("rx %02X n=%d %s%s" % (f[1], n, f[:12].hex(" ").upper(), " .." if n > 6 else ""))
            r = self.frame(0xDF, b"\x01") if sum(f[:-2]) & 0xFF != f[-2] else self.command(f[1], f[4:-2])
            self.log(("unsent " if self.a.silent else "tx ") + r.hex(" ").upper())
            out.append(r)

    def command(self, cmd, p):
        ok, a, n = self.frame(0x9F), self.a, len(p)
        if cmd == 0x01:  # handshake and auto-burn probe (BurningOperations.shakeHands, seriaOk)
            return ok
        if cmd == 0x35 and n == 4:  # baud rate, always big-endian (OperateMsg.cs:114-122)
            self.log("   baud %d" % int.from_bytes(p, "big"))
            return ok
        if cmd == 0x25 and n == 2:  # divisor ICFrequency / baud (BurningOperations.cs:272)
            self.log("   divisor %d" % self.num(p))
            return ok
        if cmd == 0x03 and n == 0:  # model: PC compares the payload's hex text with ICIfbName
            return self.frame(0xA3, model_bytes(a.model))
        if cmd == 0x04 and n == 0:  # version, ASCII, only logged by the PC
            return self.frame(0xA4, a.fw.encode())
        if cmd == 0x06 and n == 2:  # whole chip: sector count ceil(ICRomSize / 512)
            self.erase(a.base, a.base + self.num(p) * SECTOR)
            return ok
        if cmd == 0x05 and n == 4:  # range: start and end sector, both erased
            self.erase(a.base + self.num(p[:2]) * SECTOR, a.base + (self.num(p[2:]) + 1) * SECTOR)
            return ok
        if cmd == 0x30 and n == 4:  # base address
            self.start = self.ptr = self.num(p)
            return ok
        if cmd == 0x22:  # data at the write pointer
            if not a.base <= self.ptr <= a.base + a.rom - n:  # outside the flash
                return self.frame(0xDF, b"\x02")
            for k, b in enumerate(p):
                self.mem[self.ptr + k] = b
            self.ptr += n
            return ok
        if cmd == 0x07 and n == 4:  # two's complement of the byte sum (verifyCRC :578-586)
            s = sum(self.mem.get(k, 0xFF) for k in range(self.start, self.ptr))
            v = (-s + (1 if a.bad_checksum else 0)) & 0xFFFFFFFF
            self.log("   sum check %08X, PC sent %08X" % (v, self.num(p)))
            return self.frame(0xA7, v.to_bytes(4, self.order))
        if cmd == 0x0F:  # quit burning mode
            self.dump()
            return ok
        return self.frame(0xDF, b"\x04")


class Bootloader(Chip):
    """BootLoader protocol of a template (a UserConfig as JSON, CFG/TemplateFile/*.ini):
    a received signal (customSignal SendMsg) is answered with its ReceiverMsg; a data frame
    built as BootLoader/OperateMsg.cs DataPackSendOne builds it from sendDataFrame is checked
    (fixed fields, packet number, checksum), stored, and answered with the ReceiverMsg of the
    send-data row. Anything else gets no answer."""

    # field names and choices as stored: the Chinese keys, or their English texts (LanguageDB)
    NAMES = {"帧头": "fixed", "Header": "fixed", "版本": "fixed", "Version": "fixed",
             "命令": "fixed", "Command": "fixed", "包序列号": "seq", "Packet number": "seq",
             "包序列号反码": "nseq", "Packet number complement": "nseq",
             "包偏移量": "off", "Packet offset": "off", "数据长度": "len", "Data length": "len",
             "数据": "data", "Data": "data", "校验和": "check", "Checksum": "check"}
    SEND_DATA = ("发送数据", "Send data")
    BIG = ("大端", "Big-endian")

    def __init__(self, a):
        super().__init__(a)
        with open(a.bootloader, encoding="utf-8-sig") as f:
            cfg = json.load(f)
        hx = lambda t: bytes.fromhex(t or "")
        self.signals, self.ack = [], b""
        for row in cfg.get("customSignal") or []:
            if row["SignalName"] in self.SEND_DATA:
                self.ack = hx(row["ReceiverMsg"])
            elif hx(row["SendMsg"]):
                self.signals.append((row["SignalName"], hx(row["SendMsg"]), hx(row["ReceiverMsg"])))
        self.fields = [(self.NAMES.get(f["name"], "fixed"), f["len"], f["data"] or "") for f in cfg["sendDataFrame"]]
        self.count = self.ptr = 0  # frames stored; write pointer when no offset or number field

    @staticmethod
    def width(v, n):
        """A number field as the PC writes it: big-endian when its bytes fit in n, else the
        low n bytes, lowest first."""
        b = v.to_bytes(max(1, (v.bit_length() + 7) // 8), "big")
        return b.rjust(n, b"\0") if n >= len(b) else b[::-1][:n]

    def checksum(self, kind, payload, head, n):
        if kind in ("数据累加和校验", "Data byte sum"):
            v = sum(payload)
        elif kind in ("数据CRC16-XMODEM", "Data CRC16-XMODEM"):
            v = 0
            for b in payload:
                v ^= b << 8
                for _ in range(8):
                    v = (v << 1 ^ 0x1021 if v & 0x8000 else v << 1) & 0xFFFF
        elif kind in ("帧数据累加求余校验", "Frame byte sum mod 256"):
            v = sum(head) & 0xFF
        elif kind in ("CRC32校验", "CRC32"):  # CRC-32/MPEG-2
            v = 0xFFFFFFFF
            for b in payload:
                v ^= b << 24
                for _ in range(8):
                    v = (v << 1 ^ 0x04C11DB7 if v & 0x80000000 else v << 1) & 0xFFFFFFFF
        else:
            v = 0
        return (v % (1 << 8 * n)).to_bytes(n, "big")

    def frame(self, b, rest=False):
        """Parses a data frame at the start of b: (length, values, payload), None when more
        bytes are needed, False when b does not start a frame. With rest (the line went quiet)
        a frame without a length field may carry less data than the field's Len (a last
        frame without padding)."""
        i, v, payload = 0, {}, b""
        for j, (kind, n, data) in enumerate(self.fields):
            if kind == "data":
                after = [m for k, m, _ in self.fields[j + 1:]]
                kinds = [k for k, _, _ in self.fields[j + 1:]]
                tail = sum(after[:kinds.index("check") + 1]) if "check" in kinds else sum(after)
                n = v.get("len", max(0, min(n, len(b) - i - tail)) if rest else n)
            elif kind == "check":
                if len(b) < i + n:
                    return None
                if b[i:i + n] != self.checksum(data, payload, b[:i], n):
                    self.log("bad checksum %s" % b[i:i + n].hex(" ").upper())
                    return len(b[:i + n]), None, None
                return i + n, v, payload
            if len(b) < i + n:
                return None if kind != "fixed" or bytes.fromhex(data)[:len(b) - i] == b[i:] else False
            f = b[i:i + n]
            if kind == "fixed" and f != bytes.fromhex(data):
                return False
            if kind == "len":
                base, _, order = data.rpartition("+")
                v["len"] = int.from_bytes(f, "big" if order in self.BIG else "little") - int(base or "0", 16)
            elif kind in ("seq", "nseq", "off"):
                v[kind] = (f, int(data or "0", 16))
            elif kind == "data":
                payload = f
            i += n
        return i, v, payload

    def store(self, v, payload):
        """Stores the payload; returns False for a frame out of order."""
        full = next((n for kind, n, _ in self.fields if kind == "data"), len(payload))
        at = self.count
        if "seq" in v or "nseq" in v:
            f, start = v.get("seq", v.get("nseq"))
            make = (lambda k: self.width(start + k, len(f))) if "seq" in v else \
                   (lambda k: self.width(~(start + k) & 0xFFFFFFFF, len(f)))
            at = next((k for k in (self.count, self.count - 1) if k >= 0 and make(k) == f), None)
            if at is None or ("seq" in v and "nseq" in v and
                              self.width(~(start + at) & 0xFFFFFFFF, len(v["nseq"][0])) != v["nseq"][0]):
                return False
        if "off" in v:
            addr = int.from_bytes(v["off"][0], "big")
        elif "seq" in v or "nseq" in v:
            addr = self.a.base + at * full
        else:
            addr = self.ptr
        for k, x in enumerate(payload):
            self.mem[addr + k] = x
        self.ptr = addr + len(payload)
        self.count = max(self.count, at + 1)
        return True

    def idle(self):
        """The line went quiet: what is left is a short last frame or is skipped."""
        return self.feed(b"", True)

    def feed(self, data, rest=False):
        self.buf += data
        out = []
        while self.buf:
            b = bytes(self.buf)
            sig = next((s for s in self.signals if b.startswith(s[1])), None)
            if sig:
                del self.buf[:len(sig[1])]
                self.log("rx %s: %s" % (sig[0], sig[1].hex(" ").upper()))
                if sig[2]:
                    self.dump()
                    out.append(sig[2])
                continue
            f = self.frame(b, rest)
            if not rest and (f is None or any(s[1].startswith(b) for s in self.signals)):
                break  # wait for the rest
            if not f:
                self.log("skip %02X" % self.buf.pop(0))
                continue
            n, v, payload = f
            del self.buf[:n]
            if v is None or not self.store(v, payload):
                self.log("rx frame refused: %s .." % b[:12].hex(" ").upper())
                continue
            self.log("rx frame %d: %d bytes at %X" % (self.count, len(payload), self.ptr - len(payload)))
            self.dump()
            out.append(self.ack)
        for r in out:
            self.log(("unsent " if self.a.silent else "tx ") + r.hex(" ").upper())
        return out


def model_bytes(model):
    """The PC reads the A3 payload as hex text (OperateMsg.cs:595), so only a model made of
    hex digits can be carried; anything else is answered with an empty payload, which makes
    checkType use ICName instead (BurningOperations.cs:334-337)."""
    try:
        return bytes.fromhex(model)
    except ValueError:
        return b""


PROTOCOLS = {"isp": Isp, "bootloader": Bootloader}


def main():
    ap = argparse.ArgumentParser(description=__doc__.split("\n\n")[0])
    ap.add_argument("--port", default="COM7", help="name of the link to the pty")
    ap.add_argument("--dir", default=".", help="folder for the link")
    ap.add_argument("--dump", help="file that receives the memory image")
    ap.add_argument("--head", type=lambda s: int(s, 16), default=0x68, help="reply FrameHead, hex")
    ap.add_argument("--tail", type=lambda s: int(s, 16), default=0x16, help="reply FrameTail, hex")
    ap.add_argument("--model", default="SIM51", help="ICIfbName; sent in 0x03 replies if hex")
    ap.add_argument("--fw", default="V1.0", help="text of the 0x04 reply")
    ap.add_argument("--rom", type=int, default=65536, help="ICRomSize")
    ap.add_argument("--base", type=lambda s: int(s, 0), default=0, help="flash base: 0 (ICCore 51) or 0x08000000")
    ap.add_argument("--little-endian", action="store_true", help="BurnConfig.Alignment = false")
    ap.add_argument("--bad-checksum", action="store_true", help="wrong value in the 0x07 reply")
    ap.add_argument("--silent", action="store_true", help="never answer")
    ap.add_argument("--quiet", action="store_true", help="no log on stderr")
    ap.add_argument("--bootloader", metavar="TEMPLATE.ini",
                    help="answer the BootLoader protocol of this template instead of ISP")
    a = ap.parse_args()

    chip = PROTOCOLS["bootloader" if a.bootloader else "isp"](a)
    master, slave = os.openpty()  # the slave stays open here so the master never sees EOF
    tty.setraw(slave)
    link = os.path.join(a.dir, a.port)
    if os.path.islink(link):
        os.unlink(link)
    os.symlink(os.ttyname(slave), link)

    def dump(*_):
        if a.dump:
            img = chip.image()
            with open(a.dump + ".tmp", "wb") as f:
                f.write(img)
            os.replace(a.dump + ".tmp", a.dump)
            chip.log("dump %d bytes to %s" % (len(img), a.dump))

    def stop(*_):
        raise SystemExit(0)

    chip.dump = dump
    signal.signal(signal.SIGUSR1, dump)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print("READY %s -> %s" % (a.port, os.ttyname(slave)), flush=True)
    try:
        while True:
            ready = select.select([master], [], [], 0.3)[0]
            for r in chip.feed(os.read(master, 4096)) if ready else chip.idle():
                if not a.silent:
                    os.write(master, r)  # one reply per write: the PC parses one frame per read
    finally:
        os.unlink(link)
        dump()


if __name__ == "__main__":
    main()
